using UnityEngine;

/// <summary>
/// The two looks of a tab button: Active when not selected, Pressed when selected.
/// </summary>
public class BottomButtonTab : MonoBehaviour
{
    public Sprite Active;
    public Sprite Pressed;
}
