/*
 * Skin changer for the player, keyed by the ObjectId on the same object: Start applies the saved
 * skin and makes sure the first configured skin is in storage.
 */
using UnityEngine;

[RequireComponent(typeof(ObjectId))]
public class PlayerSkinChanger : AbstractSkinChanger
{
    void Start()
    {
        _id = GetComponent<ObjectId>().Id;
        SetUpCurrentSkin();
        AddToStorage(SkinsConfig.SkinsData[0].skinId);
    }

    public override void SetUpCurrentSkin()
    {
        SetUpSkin(GetCurrentSkinId());
    }

    public override void ApplySkin(SkinData skinData)
    {
        SaveCurrentSkin(skinData.skinId);
        SetUpSkin(skinData.skinId);
    }

    private void SetUpSkin(int id)
    {
        ChangeSkin(SkinManager.Instance.GetSkinData(id));
    }

}
