/*
 * Calls SkinManager's SetCurrentSkin with true both when this component is enabled and when it is
 * disabled.
 */
using UnityEngine;

public class SkinDefaultChanger : MonoBehaviour
{
    void OnEnable()
    {
        SkinManager.Instance.SetCurrentSkin(true);
    }

    void OnDisable()
    {
        SkinManager.Instance.SetCurrentSkin(true);
    }
}
