/*
 * Describes skins, with name key, id, price, two materials and an image. The static constructor
 * loads their list and a shared selected-button sprite from the SkinsConfigDataHolder asset at
 * Resources/Data/SkinDataList. SkinDataConstants keeps that asset's editor path and Resources
 * path.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class SkinData {
    public string SkinNameKey;
    public int skinId;
    public int price;
    public Material materialUnlited;
    public Material materialReal;
    public Sprite Image;
}

public class SkinDataConstants {
    public const string PathToSkinDataList = "Assets/Resources/Data/SkinDataList.asset";
    public const string PathToListInResources = "Data/SkinDataList";
}

public static class SkinsConfig {
    private static readonly SkinsConfigDataHolder _data;

    static SkinsConfig() {
        _data = (SkinsConfigDataHolder) Resources.Load("Data/SkinDataList");
        if (_data == null)
            Debug.LogError("Can't load player config");
    }


    public static void Init() { }

    public static List<SkinData> SkinsData
    {
        // Returns the asset's own list, not a copy; throws if loading failed.
        get { return _data.SkinsData; }
    }

    public static Sprite SelectedUIBtn
    {
        get { return _data.SelectedUIBtn; }
    }

}

[System.Serializable]
[CreateAssetMenu(fileName = "SkinDataList", menuName = "Scriptables/Skins", order = 3)]
public class SkinsConfigDataHolder : ScriptableObject {
    public Sprite SelectedUIBtn;
    public List<SkinData> SkinsData;
}
