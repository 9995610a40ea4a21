using CnControls;
using UnityEngine;

namespace Velnotia
{
    /// <summary>
    /// Keeps the current player input, read each frame from the on-screen joystick or, when it is
    /// idle, the keys.
    /// </summary>
    public class PlayerInputController : MonoBehaviour
    {
        public static PlayerInputController Instance;

        public PlayerInput Current { get; set; }

        private void Awake()
        {
            Instance = this;
            Current = new PlayerInput();
        }

        private void Update()
        {
            Current.Horizontal = ReadAxis("Horizontal");
            Current.Vertical = ReadAxis("Vertical");
        }

        /// <summary>
        /// The on-screen joystick's axis wins whenever it is non-zero; otherwise the keys'.
        /// </summary>
        public static float ReadAxis(string axisName)
        {
            float cnAxis = CnInputManager.GetAxis(axisName);
            return cnAxis != 0f ? cnAxis : Input.GetAxis(axisName);
        }
    }
}
