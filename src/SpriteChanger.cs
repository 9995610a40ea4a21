/*
 * Swaps an Image between the Active and Pressed sprites on each Press call. Re-enabling resets the
 * flag so the next press shows Pressed, but it does not reset the image itself.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class SpriteChanger : MonoBehaviour
{
    private Image _img;

    public Sprite Active;
    public Sprite Pressed;

    private bool _active = true;

    void OnEnable()
    {
        _active = true;
    }

    void Start()
    {
        _img = GetComponent<Image>();
    }

    public void Press()
    {
        _img.sprite = _active ? Pressed : Active;
        _active = !_active;
    }
}
