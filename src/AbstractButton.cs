using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Base of the game's UI buttons: on enable it wires its object's Button click to OnBtnClick.
/// </summary>
[RequireComponent(typeof(Button))]
public abstract class AbstractButton : MonoBehaviour
{
    /// <summary>
    /// Not virtual: subclasses hide it with their own OnEnable and call base.OnEnable().
    /// The listener is removed first, so enabling the button again does not click twice.
    /// </summary>
    protected void OnEnable()
    {
        Button button = GetComponent<Button>();
        button.onClick.RemoveListener(OnBtnClick);
        button.onClick.AddListener(OnBtnClick);
    }

    public abstract void OnBtnClick();
}
