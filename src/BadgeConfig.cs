/*
 * Describes badges and their rewards and loads their list once from the BadgesConfigDataHolder
 * asset at Resources/Data/BadgeDataList; Init only forces that load.
 */
using System.Collections.Generic;
using UnityEngine;



public static class BadgeConfig {
    private static readonly BadgesConfigDataHolder _data;

    static BadgeConfig() {
        _data = (BadgesConfigDataHolder) Resources.Load("Data/BadgeDataList");
        if (_data == null)
            Debug.LogError("Can't load player config");
    }

    public static void Init() {
    }
    public static List<BadgeData> Data
    {
        // Returns the asset's own list, not a copy, so any change to it alters the loaded data for
        // all callers; throws if loading failed.
        get { return _data.Data; }
    }

}

[System.Serializable]
public class BadgeData {
    public MissionType type;
    public string titleKey;
    public string descriptionKey;
    public Sprite image;
    [Header("Reward")]
    public int experiance;
    public int coins;
}


[System.Serializable]
[CreateAssetMenu(fileName = "BadgeDataList", menuName = "Scriptables/Badges", order = 3)]
public class BadgesConfigDataHolder : ScriptableObject
{
    public List<BadgeData> Data;
}

public class BadgesDataConstants {
    /// <summary>
    /// Path of the asset in the editor; the Resources path below is the same string BadgeConfig
    /// loads.
    /// </summary>
    public const string PathToBadgeDataList = "Assets/Resources/Data/BadgeDataList.asset";
    public const string PathToListInResources = "Data/BadgeDataList";
}
