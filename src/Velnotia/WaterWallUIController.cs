/*
 * Opens the water wall info window through SetInfoWindow and exposes the last awakened instance
 * statically.
 */
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;

namespace Velnotia
{
    public class WaterWallUIController : AbstractUIConroller {

        public static WaterWallUIController Instance;

        void Awake()
        {
            Instance = this;
        }

        public override void Open()
        {
            SetInfoWindow(true);
        }
    }
}
