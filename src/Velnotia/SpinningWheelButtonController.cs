/*
 * Button handler that asks WheelController.I to open the wheel window.
 */
using UnityEngine;

namespace Velnotia
{
    public class SpinningWheelButtonController : MonoBehaviour
    {

        public void OnBtnClickAction()
        {
            WheelController.I.OpenWheelWindow();
        }

    }
}
