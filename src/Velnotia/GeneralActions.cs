/*
 * Public handlers, mostly for UI events, that forward to the player controller and other scene
 * singletons. They cover player actions, finishing eating or drinking, scene travel, home item
 * preview and purchase, ads, camera mode, the joystick and skins. Scene travel first starts the
 * canvas fade, then a coroutine waits 1.5 seconds before loading the next scene. Ad handlers
 * return early for players flagged as paying, and ShowAds also returns before the tutorial ends.
 * Instance is set in Awake, so the last object to wake is the one other code reaches.
 */
using CnControls;
using UnityEngine;

namespace Velnotia
{
    public class GeneralActions : MonoBehaviour
    {
        public static GeneralActions Instance;
        public const int FAR = 60;

        public GameObject PlayerMenuGO;

        public GameObject SharedCubMenuGO;
        /// <summary>
        /// Overlay index selected in ShowCubInViewWindow.
        /// </summary>
        private const int ORDER_NUMBER_OF_CUB_IN_MENU = 1;

        public Camera MainCamera;

        public OverlayStoreButtonsController Camera2Animals;

        public OverlayStoreButtonsController TabsActivator;

        /// <summary>
        /// Found on first use in SetJoystick and reused afterwards.
        /// </summary>
        SimpleJoystick _joystick;

        void Awake()
        {
            Instance = this;
        }

        public void PlayerJump()
        {
            RpgPlayerController.Instance.Jump();
        }

        public void PlayerAttack()
        {
            RpgPlayerController.Instance.AttackBtnAction();
        }

        public void PlayerAttack2()
        {
            RpgPlayerController.Instance.Attack2Action();
        }

        public void PlayerLayDown()
        {
            RpgPlayerController.Instance.LayDown();
        }

        public void PlayerRoar()
        {
            RpgPlayerController.Instance.Roar();
        }

        public void PlayerSleep()
        {
            RpgPlayerController.Instance.Sleep();
        }

        public void PlayerLayEat()
        {
            RpgPlayerController.Instance.Eat();
        }

        public void PlyerGrabTheVictim()
        {
            RpgPlayerController.Instance.GrabTheVictim();
        }

        /// <summary>
        /// Order: apply the drink, leave the eating state, then close the drink window.
        /// </summary>
        public void CompleteDrinkWater()
        {
            RpgPlayerController.Instance.DrinkWater();
            RpgPlayerController.Instance.EndEat();
            DrinkUIController.Instance.Close();
        }

        /// <summary>
        /// Pets go idle before the prey is eaten, and the analytics event is sent last, after the
        /// eat window closes.
        /// </summary>
        public void CompleteEatEnemy()
        {
            RpgPlayerController.Instance.PetsIdle();
            RpgPlayerController.Instance.EatEnemy();
            RpgPlayerController.Instance.EndEat();
            EatUIController.Instance.Close();
            AnalyticsController.EatPrey();
        }

        public void TakeHome()
        {
            // The fade starts now, and the home scene loads 1.5 seconds later in
            // TakeToHomeCoroutine.
            CanvasController.Instance.SetFadeInOut(true);
            StartCoroutine(TakeToHomeCoroutine(1.5f));
        }

        public void TakeToDesertFromWinter()
        {
            // Stored in CoreConfig so the coroutine reads it after the delay; whatever value is
            // there when the 1.5 seconds end is what loads.
            CoreConfig.NextScene = "GameSceneIsland";

            CanvasController.Instance.SetFadeInOut(true);
            StartCoroutine(TakeToNextSceneIn(1.5f));
        }

        System.Collections.IEnumerator TakeToNextSceneIn(float time)
        {
            yield return new WaitForSeconds(time);
            LoadingSceneController.LoadScene(CoreConfig.NextScene);
        }

        public void TakeToWinter()
        {
            CanvasController.Instance.SetFadeInOut(true);
            // Winter travel goes through LoadSceneUI's play button rather than loading a scene
            // name here.
            StartCoroutine(WaitForWinter(1.5f));
        }

        public void TakeToDesertWithFamily(bool state)
        {
            // Set before the transition starts, so the flag is already in place when the island
            // scene loads.
            RpgData.IsHuntingWithFamily = state;

            TakeToDesert();
        }

        void TakeToDesert()
        {
            CanvasController.Instance.SetFadeInOut(true);
            StartCoroutine(TakeToDesertCoroutine(1.5f));
        }

        System.Collections.IEnumerator TakeToDesertCoroutine(float time)
        {
            yield return new WaitForSeconds(time);
            LoadingSceneController.LoadScene("GameSceneIsland");
        }

        System.Collections.IEnumerator TakeToHomeCoroutine(float time)
        {
            yield return new WaitForSeconds(time);
            LoadingSceneController.LoadScene("HomeSceneIsland");
        }

        System.Collections.IEnumerator WaitForWinter(float time)
        {
            yield return new WaitForSeconds(time);
            LoadSceneUI.Instance.PlayBtn();
        }

        /// <summary>
        /// Entering preview closes the home action panel and leaving it reopens it, when that panel
        /// exists; the preview button is hidden either way.
        /// </summary>
        public void PreviewLove(bool state)
        {
            CanvasController.Instance.SetPreviewMode(state);

            if (state)
            {
                // close actions
                if (HomeActionsUIController.Instance != null)
                {
                    HomeActionsUIController.Instance.Close();
                }
            }
            else
            {
                // open actions
                if (HomeActionsUIController.Instance != null)
                {
                    HomeActionsUIController.Instance.Open();
                }
            }

            InfoAboutBuyaleController.Instance.SetPreviewButton(false);
        }

        public void PreviewHomeElement()
        {
            // Hides the info button, turns on preview mode and previews the selected item;
            // ClosePreview undoes the same three steps.
            if (InfoAboutBuyaleController.Instance != null)
            {
                InfoAboutBuyaleController.Instance.SetInfoButton(false);
            }
            CanvasController.Instance.SetPreviewMode(true);

            BuyableObjectsController.Instance.PreviewCurrentObject();
        }

        public void ClosePreview()
        {
            if (InfoAboutBuyaleController.Instance != null)
            {
                InfoAboutBuyaleController.Instance.SetInfoButton(true);
            }
            CanvasController.Instance.SetPreviewMode(false);

            BuyableObjectsController.Instance.ClosePreview();
        }

        public void ShowInfoHomeElement()
        {
            BuyableObjectsController.Instance.ShowInfoCurrentObject();
        }

        public void ShowAds()
        {
            // Logged on every call, even when no ad follows.
            Debug.Log("[GeneralActions] : ShowAds");

            // No interstitial is shown before the tutorial ends or to players who bought with real
            // money.
            if (!RpgData.IsGameTutorialEnded)
            {
                return;
            }

            if (RpgData.IsBuyForRealMoney)
            {
                return;
            }

            if (AdsController.Instance != null)
            {
                AdsController.Instance.ShowInterstitial();
            }
        }

        public void ShowInterstitialAdsOnSecondTime()
        {
            // Applies exactly the same checks as ShowAds; no count of calls is kept here.
            ShowAds();
        }

        public void ShowAdsAfterDied(bool askForVideoAds)
        {
            if (RpgData.IsBuyForRealMoney)
            {
                return;
            }

            // Waits 2 seconds, then shows an interstitial only when askForVideoAds is false; with
            // true, nothing happens after the wait.
            StartCoroutine(ShowAdsAfterDied(askForVideoAds, 2f));
        }

        System.Collections.IEnumerator ShowAdsAfterDied(bool askForVideoAds, float time)
        {
            yield return new WaitForSeconds(time);

            if (!askForVideoAds)
            {
                if (AdsController.Instance != null)
                {
                    AdsController.Instance.ShowInterstitial();
                }
            }
        }

        public void ShowWatchVideoForMoney()
        {
            // The analytics event is sent before the ads check, so it is counted even when no
            // AdsController exists.
            AnalyticsController.UnityAdsShown();
            if (AdsController.Instance != null)
            {
                AdsController.Instance.ShowAdsAndReward(AdsController.Reward.COINS);
            }
        }

        public void ShowWatchVideoForFood()
        {
            AnalyticsController.UnityAdsShown();
            if (AdsController.Instance != null)
            {
                // Same as the coins video, but rewards meat.
                AdsController.Instance.ShowAdsAndReward(AdsController.Reward.MEAT);
            }
        }

        public void ShowVideoAds()
        {
            // Unlike ShowAds, this one doesn't wait for the tutorial to end.
            if (RpgData.IsBuyForRealMoney)
            {
                return;
            }

            if (AdsController.Instance != null)
            {
                AdsController.Instance.ShowVideoAds();
            }
        }

        public void SwitchCameraMode()
        {
            // Inverts the stored flag, whereas SetCameraModeFixed sets it directly.
            RpgData.IsCameraFixed = !RpgData.IsCameraFixed;
        }

        public void SetCameraModeFixed(bool state)
        {
            RpgData.IsCameraFixed = state;
        }

        public void SetJoystick(bool state)
        {
            if (_joystick == null)
            {
                // Takes the first SimpleJoystick found, and stays null if none exists.
                _joystick = FindObjectOfType<SimpleJoystick>();
            }

            // Input is cleared on both hide and show, before the active state changes.
            _joystick.ClearInput();
            _joystick.gameObject.SetActive(state);
        }

        public void ToggleRunningState()
        {
            // The running flag and the behaviour toggle change together so the two stay in step.
            RpgPlayerController.Instance.RPGSYS.IsRunning = !RpgPlayerController.Instance.RPGSYS.IsRunning;
            RpgPlayerController.Instance.BEHAVIOR.ToggleRun();
        }

        public void ShowActionHint(string msg)
        {
            // Null or empty hints are dropped.
            if (!string.IsNullOrEmpty(msg))
            {
                CanvasController.Instance.ShowActionButtonActionHint(msg);
            }
        }

        public void InfoNoMana()
        {
            // Sends a fixed key through the same hint call that ShowActionHint uses.
            CanvasController.Instance.ShowActionButtonActionHint("NotEnoughEnergyKey");
        }

        public void BuyHomeElement()
        {
            BuyableObjectsController.Instance.BuyCurrentObject();
        }

        public void ShowCubInViewWindow(int memberId)
        {
            Camera2Animals.gameObject.SetActive(true);
            // memberId is stored as text, so 3 becomes "3".
            SharedCubMenuGO.GetComponent<CubIdHolder>().Id = memberId.ToString();
            // Switches the overlay to slot 1, the cub view.
            Camera2Animals.SetActiveOverlay(ORDER_NUMBER_OF_CUB_IN_MENU);
        }

        public void SkinManagerSetPlayer()
        {
            // Points SkinManager at the in-game player's skin changer and at the one on the menu
            // player object.
            SkinManager.Instance.GameSkinChanger = RpgPlayerController.Instance.gameObject.GetComponent<PlayerSkinChanger>();
            SkinManager.Instance.MenuSkinChanger = PlayerMenuGO.GetComponent<PlayerSkinChanger>();
        }
    }
}
