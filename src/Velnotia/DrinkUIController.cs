/*
 * A single-instance window whose Open and Close toggle Root silently, skipping the click sound and
 * the OnOpened hook.
 */
using UnityEngine;

namespace Velnotia
{
    public class DrinkUIController : AbstractUIConroller
    {
        public static DrinkUIController Instance;

        private void Awake()
        {
            // A second copy logs its name and removes its own component, so the first copy stays
            // in Instance.
            if (Instance != null && Instance != this)
            {
                Debug.LogFormat("[{0}] : copy was deleted", name);
                Destroy(this);
                return;
            }
            Instance = this;
        }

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
