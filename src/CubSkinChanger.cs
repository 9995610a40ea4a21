/*
 * Skin changer for a cub whose key id comes from the sibling CubIdHolder and follows its changes.
 * Start reads the id, applies the saved skin and makes sure the first configured skin is in
 * storage. Later id changes reload the saved skin for the new id. When the CubController switches
 * LOD group, the renderer is re-fetched from the new model and the skin is applied again.
 */
using Velnotia;
using UnityEngine;

[RequireComponent(typeof(CubIdHolder))]
public class CubSkinChanger : AbstractSkinChanger
{
    private CubIdHolder _cubIdHolder;

    private void OnEnable()
    {
        var cub = GetComponent<CubController>();
        if(cub!=null)
            cub.OnLodGroupChanged += OnLodGroupChanged;
    }

    private void OnDisable()
    {
        var cub = GetComponent<CubController>();
        if (cub != null)
            cub.OnLodGroupChanged -= OnLodGroupChanged;
    }

    private void OnDestroy()
    {
        if (_cubIdHolder != null)
        {
            if(_cubIdHolder.OnIdChanged!=null)
                _cubIdHolder.OnIdChanged -= OnIdChanged;
        }
    }

    private void Start()
    {
        _cubIdHolder = GetComponent<CubIdHolder>();
        _cubIdHolder.OnIdChanged += OnIdChanged;
        _id = _cubIdHolder.Id;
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

    private void OnIdChanged(string newId)
    {
        // Reapplies only when the id really differs, because CubIdHolder raises its event on every
        // assignment.
        if(!_id.Equals(newId))
        {
            _id = newId;
            SetUpCurrentSkin();
        }
    }

    private void OnLodGroupChanged(CubController.LodGroup lodGroup)
    {
        MeshRenderer = lodGroup.Model.GetComponentInChildren<SkinnedMeshRenderer>();
        SetUpCurrentSkin();
    }
}
