/// <summary>
/// Achievement missions: kills, level milestones, home items opened, cubs raised and released,
/// the home tutorial and finding a mate. UNKNOWN marks kill-count badges other than the twenty
/// kills one.
/// </summary>
public enum MissionType
{
    UNKNOWN,
    KILLED_FIRST,
    KILLED_20,
    REACHED_50,
    REACHED_100,
    OPEN_LAGUNA,
    OPEN_SKELETON,
    SECOND_FLOOR,
    OPEN_ROCK,
    RISE_CUB,
    RELEASE_CUB,
    TUTORIAL,
    FIND_MATE
}
