/*
 * Shows the player's experience on a progress bar panel. Open and Close toggle the panel through
 * SetInfoWindow. SetPlayerXp sets the bar value and, on request, a percent label.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Velnotia
{
    //Controller for the player's experience progress bar
    public class TotalProgressBarUIController : AbstractUIConroller {

        public static TotalProgressBarUIController Instance;
        public ProgressBar playerXpBar;
        public Text playerPerCentXp;

        void Awake()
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

        public void SetPlayerXp(int current, int max, bool isShowPercent = false)
        {
            // The float cast prevents integer division; the bar gets the remaining share: 30 of
            // 120 XP gives 0.25, and the bar value is 0.75.
            float xpShare = ((float)current/max);
            playerXpBar.SetProgress(1-xpShare);

            if(isShowPercent)
            {
                playerPerCentXp.gameObject.SetActive(true);
                // The percent comes from the RPG system rather than current and max; a ratio of
                // 0.25 times 100 prints "25%".
                playerPerCentXp.text = string.Format("{0}%", RpgPlayerController.Instance.RPGSYS.GetXpPercents() * 100);
            }
        }
    }
}
