/// <summary>
/// Kind of a collect quest in QuestData.
/// </summary>
public enum QuestType
{
    QUEST_COLLECT
}
