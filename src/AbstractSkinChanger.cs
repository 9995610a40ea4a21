/*
 * Applies a skin's material to a skinned mesh and tracks skins in PlayerPrefs under two keys built
 * from _id, which subclasses must set before use. One key holds the current skin id as an int. The
 * other holds a string of stored skin ids, each followed by a semicolon. ChangeSkin swaps the
 * material but saves the skin as current only when it is already stored; SaveCurrentSkin writes
 * the current id and then adds it to storage.
 */
using UnityEngine;

public abstract class AbstractSkinChanger : MonoBehaviour
{
    protected const string skin_prefix = "velnotia_skin_";
    protected const string skin_storage_prefix = "velnotia_skins_storage_";

    public SkinnedMeshRenderer MeshRenderer;
    public bool IsUnlited;

    protected string _id;

    public virtual void ChangeSkin(SkinData skinData)
    {

        if (skinData == null)
        {
            Debug.LogFormat("[{0}] : Skindata null", name);
            return;
        }
        var materials = new Material[1] { !IsUnlited ? skinData.materialReal : skinData.materialUnlited };
        MeshRenderer.materials = materials;

        if(IsInStorage(skinData.skinId))
            SaveCurrentSkin(skinData.skinId);
    }

    public abstract void ApplySkin(SkinData skinData);

    public abstract void SetUpCurrentSkin();

    public virtual bool IsInStorage(int skindId)
    {
        var storageKey = skin_storage_prefix + _id;
        var records = PlayerPrefs.GetString(storageKey, string.Empty);
        // A record such as "3;7;" splits into "3", "7" and an empty entry; the empty entry fails
        // TryParse and is skipped, so an empty record gives false.
        string[] recordedSkins = records.Split(';');
        foreach (string s in recordedSkins)
        {
            int id;
            if(!int.TryParse(s, out id))
                continue;
            if (id == skindId)
                return true;
        }
        return false;
    }

    public virtual int GetCurrentSkinId()
    {
        var skinKey = skin_prefix + _id;
        // Returns 0 when no current skin has been saved for this id.
        return PlayerPrefs.GetInt(skinKey);
    }

    protected void SaveCurrentSkin(int skinId)
    {
        var skinKey = skin_prefix + _id;
        PlayerPrefs.SetInt(skinKey, skinId);

        AddToStorage(skinId);
    }

    protected void AddToStorage(int skinId) 
    {
        var storageKey = skin_storage_prefix + _id;

        string records = PlayerPrefs.GetString(storageKey, string.Empty);
        // An id already in the record is not added again, so each id appears at most once.
        if (IsInStorage(skinId))
            return;

        records += skinId + ";";

        PlayerPrefs.SetString(storageKey, records);
    }
}
