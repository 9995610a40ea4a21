/*
 * Player status bar that writes level, health and mana into Text labels and ProgressBars, toggles
 * the level-up highlight objects and opens the character window. Awake publishes the instance in
 * the static Instance field. OpenCharacterWindow first clears the highlight. Only when a
 * GameController exists does it flag the character screen open, switch any assigned camera and tab
 * overlays to index 0, maybe show an ad and set up the skin manager. It then plays a click, logs
 * analytics and opens the window if one is present.
 */
using UnityEngine.UI;
using UnityEngine.Assertions;
using UnityEngine;

namespace Velnotia
{
    public class PlayerBarUIController : AbstractUIConroller
    {
        public static PlayerBarUIController Instance;


        public Text playerLevelLabel;

        public Text playerHpLabel;
        public ProgressBar playerHpBar;

        public Text playerManaLabel;
        public ProgressBar playerManaBar;

        [Header("LevelUp")]
        [Space(5)]
        public GameObject Paw;
        public GameObject OuterGlow;

        private void Awake()
        {
            Instance = this;
        }


        public void SetPlayerLevel(int lvl)
        {
            playerLevelLabel.text = lvl.ToString();
        }

        public void SetPlayerHealth(int current, int max)
        {
            // Float division gives the bar fill, for example 30 of 120 gives 0.25 and the label
            // "30/120". A max of 0 yields Infinity or NaN rather than an exception.
            float rate = (float)current/max;
            playerHpBar.SetProgress(rate);
            playerHpLabel.text = current+"/"+max;
        }

        public void SetPlayerMana(int current, int max)
        {
            float rate = (float)current/max;
            playerManaBar.SetProgress(rate);
            playerManaLabel.text = current+"/"+max;
        }

        public void TurnLevelUpHighlight(bool state)
        {
            Paw.SetActive(state);
            OuterGlow.SetActive(state);
        }


        public void OpenCharacterWindow()
        {
            TurnLevelUpHighlight(false);

            if (GameController.Instance != null)
            {
                GameController.Instance.IsOpenedCharacterScreen = true;

                // The camera and tab overlays are optional, and each is touched only when it is
                // assigned.
                if (GeneralActions.Instance.Camera2Animals != null)
                {
                    GeneralActions.Instance.Camera2Animals.gameObject.SetActive(true);
                    GeneralActions.Instance.Camera2Animals.SetActiveOverlay(0);
                }

                if (GeneralActions.Instance.TabsActivator != null)
                {
                    GeneralActions.Instance.TabsActivator.SetActiveOverlay(0);
                }

                // The interstitial ad is considered only after the tutorial has ended.
                if (RpgData.IsGameTutorialEnded)
                    GeneralActions.Instance.ShowInterstitialAdsOnSecondTime();

                GeneralActions.Instance.SkinManagerSetPlayer();
            }

            GlobalAudioManager.PlaySound("click");
            AnalyticsController.StatsOpen();

            if (CharacterWindowUIController.Instance != null)
                CharacterWindowUIController.Instance.Open();
        }
    }
}
