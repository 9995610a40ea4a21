namespace Velnotia
{
    /// <summary>
    /// Items of the home island shop. The member names are part of the saved unlock keys and of the
    /// analytics events, so they must not be renamed.
    /// </summary>
    public enum HomeItemType
    {
        ISLAND_DECOR_LAGUNA,
        ISLAND_DECOR_SKELETON,
        ISLAND_BRIDGE_SECOND_FLOOR,
        ISLAND_ROCK_ISLAND,
        ISLAND_FISH_NET,
        ISLAND_STATUE_OF_MASTER_CHEE,
        ISLAND_CHICKENS,
        ISLAND_TRAILER
    }
}
