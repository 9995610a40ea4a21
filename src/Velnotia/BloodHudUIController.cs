using UnityEngine;
using UnityEngine.UI;

namespace Velnotia
{
    /// <summary>
    /// Red overlay shown while the player's health is low; its alpha grows as health falls.
    /// </summary>
    public class BloodHudUIController : AbstractUIConroller
    {
        public static BloodHudUIController Instance;

        public Image BloodImage;

        private void Awake()
        {
            Instance = this;
        }

        public void SetBloodMaxAlpha(float alpha)
        {
            Color color = BloodImage.color;
            color.a = alpha;
            BloodImage.color = color;
        }

        // Shown and hidden on every health change, so without the click sound of other windows.
        public override void Open()
        {
            SetInfoWindow(true);
        }

        public override void Close()
        {
            SetInfoWindow(false);
        }
    }
}
