/*
 * Highlights one skin button: the button at the given index gets its BottomButtonTab's Pressed
 * sprite, and every other button gets its Active sprite.
 */
using Velnotia;
using UnityEngine;
using UnityEngine.UI;

public class SkinChangerButtonViewController : MonoBehaviour
{
    public Image[] buttons;

    /// <summary>
    /// An index outside the array leaves every button showing its Active sprite.
    /// </summary>
    public void SetPressed(int index)
    {
        for (int i=0; i<buttons.Length; i++)
        {
            if (i == index)
            {
                var buttonComponent = buttons[i].gameObject.GetComponent<BottomButtonTab>();
                buttons[i].sprite = buttonComponent.Pressed;
            }
            else
            {
                var buttonComponent = buttons[i].gameObject.GetComponent<BottomButtonTab>();
                buttons[i].sprite = buttonComponent.Active;
            }
        }
    }

    /// <summary>
    /// Uses GetCurrentSkinData's result as the button index, then turns off the skin price display
    /// on whichever of the two skin window controllers exist.
    /// </summary>
    public void SetCurrentSelectedSkin()
    {
        SetPressed(SkinManager.Instance.GetCurrentSkinData());
        if(CharacterWindowUIController.Instance != null)
            CharacterWindowUIController.Instance.SetStateSkinPrice(false);
        if (CubSkinChangerUIController.Instance != null)
            CubSkinChangerUIController.Instance.SetStateSkinPrice(false);

    }

}
