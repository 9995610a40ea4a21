using UnityEngine;

/// <summary>
/// A loot box's content: what it holds and how much of it.
/// </summary>
public class Collectible : MonoBehaviour
{
    public enum CollectibleType
    {
        WATCH_VIDEO,
        HEALTH_POTION,
        MANA_POTION
    }

    public CollectibleType type;
    public int amount;
}
