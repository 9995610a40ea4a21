using UnityEngine;

namespace Velnotia
{
    /// <summary>
    /// Окошко с предложением оценить игру
    /// </summary>
    public class RateUsUIController : AbstractUIConroller
    {
        public static RateUsUIController Instance;

        public GameObject[] windowElements;

        private void Start()
        {
            Instance = this;
        }

        public override void Open()
        {
            SetInfoWindow(true);
            AnalyticsController.RateWindowShown();

            foreach (GameObject windowElement in windowElements)
            {
                windowElement.SetActive(true);
            }
        }


        public void HideRateWindow()
        {
            foreach (GameObject windowElement in windowElements)
            {
                windowElement.SetActive(false);
            }
        }

        public void OpenPlayMarketLink()
        {
            RpgData.IsRated = true;
            AnalyticsController.RateGame();

            // Application.identifier is the app's package id, so the link targets this app's own
            // store page.
            Application.OpenURL(string.Format("market://details?id={0}", Application.identifier));
            Close();
        }


        public void RejectToRate()
        {
            AnalyticsController.DontRateGame();

            RpgData.IsRated = true;
            Close();
        }
    }
}
