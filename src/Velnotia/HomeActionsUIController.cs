/*
 * Home actions panel whose Open and Close toggle Root silently, with setters for its actions panel
 * and its go-to-desert object. The lay down, sleep and roar buttons play a click and pass the
 * action to RpgPlayerController. The cub interaction and eat windows open and close this panel.
 */
using UnityEngine;

namespace Velnotia
{
    public class HomeActionsUIController : AbstractUIConroller
    {
        public static HomeActionsUIController Instance;
        public GameObject ActionsPanel;
        public GameObject GoToDesert;

        private void Awake()
        {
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

        public void SetGoToDesert(bool state)
        {
            GoToDesert.SetActive(state);
        }

        public void SetActionsPanel(bool state)
        {
            ActionsPanel.SetActive(state);
        }

        public void OnLayDown()
        {
            GlobalAudioManager.PlaySound("click");
            // These handlers need RpgPlayerController.Instance to exist when pressed, since they
            // read it without a null check.
            RpgPlayerController.Instance.LayDown();
        }

        public void OnSleep()
        {
            GlobalAudioManager.PlaySound("click");
            RpgPlayerController.Instance.Sleep();
        }

        public void OnRoar()
        {
            GlobalAudioManager.PlaySound("click");
            RpgPlayerController.Instance.Roar();
        }

        public void OnGoToDesertAlone()
        {
            GlobalAudioManager.PlaySound("click");
        }

        public void OnGoToDesertWithFamily()
        {
            GlobalAudioManager.PlaySound("click");
        }
    }
}
