/*
 * Builds and drives the scene-selection list. On Start it adds a view for each static scene prefab
 * and for each bundle in the manager's list, skipping whichever one matches the active scene. It
 * listens to the manager's static actions: a list update rebuilds only the bundle views, a
 * downloaded icon replaces that view's sprite, and a downloaded bundle refreshes that view's
 * buttons. Before loading, opening the download window or spending coins, each bundle view's
 * buttons check the player's level against the DLC minimum, a check that a season pass bypasses.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Velnotia.Notifications;
using Velnotia;
using Velnotia.BoomLib;
using I2.Loc;

public class BundleListViewController : MonoBehaviour
{
    /// <summary>
    /// Set on every Awake, so the last instance to wake is the one referenced.
    /// </summary>
    public static BundleListViewController I;

    public Action OnShowList;
    public Action OnHideList;

    public GameObject window;
    public Scrollbar scrollBar;
    public GameObject viewPrefab;
    public RectTransform listContent;
    public GameObject[] staticScenes;

    public GameObject infoWidnow;
    public Localize infoWidnowtext;
    public GameObject shopButton;

    /// <summary>
    /// Static scene views are built once; only _bundleViews is cleared and rebuilt when the list
    /// changes.
    /// </summary>
    private readonly List<BundleView> _sceneViews = new List<BundleView>();
    private readonly List<BundleView> _bundleViews = new List<BundleView>();

    private void Awake()
    {
        I = this;
    }

    private void Start()
    {
        LoadSceneViews();
        LoadExistingBundleViews();
    }
        
    private void OnEnable()
    {
        // Subscribes on enable and unsubscribes on disable, so a disabled list receives no updates
        // from the static manager actions.
        AssetBundleManager.OnIconDownloaded += this.OnIconDownloaded;
        AssetBundleManager.OnBundleListUpdated += this.UpdateBundleList;
        AssetBundleManager.OnBundleDownloaded += this.UpdateBundleView;
    }

    private void OnDisable()
    {
        AssetBundleManager.OnIconDownloaded -= this.OnIconDownloaded;
        AssetBundleManager.OnBundleListUpdated -= this.UpdateBundleList;
        AssetBundleManager.OnBundleDownloaded -= this.UpdateBundleView;
    }

    private void LoadExistingBundleViews()
    {
        // AssetBundleManager.Instance must be set by the time this runs; its saved list has
        // already been loaded in the manager's Awake.
        List<BundleItem> bundles = AssetBundleManager.Instance.Bundles;
        string currentScene = CurrentSceneName;
        foreach (var bundle in bundles)
        {
            // The active scene's own bundle gets no view, so it cannot be chosen again, and later
            // updates for that name find no view.
            if (currentScene == bundle.name)
                continue;
            
            BundleView view = CreateBundleView(bundle);
            _bundleViews.Add(view);
        }
        scrollBar.value = 0;
    }

    private BundleView CreateBundleView(BundleItem bundle)
    {
        var go = Instantiate(viewPrefab);
        BundleView view = go.GetComponent<BundleView>();
        RectTransform rect = go.GetComponent<RectTransform>();

        view.bundleName = bundle.name;
        view.name = bundle.name;
        view.desc = bundle.descName;
        view.price = bundle.price;

        string iconPath = BundleUtils.GetBundleIconPath(bundle.name);
        // Without a saved icon, the prefab's sprite stays until OnIconDownloaded supplies one.
        if (FileUtils.FileExists(iconPath))
        {
            Sprite sprite = Utils.GetSprite(iconPath);

            if (sprite != null)
                view.icon.sprite = sprite;
        }


        rect.SetParent(listContent);
        // SetParent keeps the world position by default and so adjusts the local scale; the scale
        // is set back to one so the item matches the list.
        rect.transform.localScale = Vector3.one;
        

        SetBundleButtonActions(view);
        return view;
    }

    private void ClearBundleViews()
    {
        foreach (BundleView view in _bundleViews)
        {
            Destroy(view.gameObject);
        }
        _bundleViews.Clear();
    }

    private void LoadSceneViews()
    {
        string currentScene = CurrentSceneName;
        for (int i = 0; i < staticScenes.Length; i++)
        {
            // Static scene prefabs must carry a BundleView; the one whose bundleName equals the
            // active scene is skipped.
            if (staticScenes[i].GetComponent<BundleView>().bundleName == currentScene)
                continue;
            var go = Instantiate(staticScenes[i]);
            var view = go.GetComponent<BundleView>();
            var rect = go.GetComponent<RectTransform>();
            
            view.isStatic = true;
            rect.SetParent(listContent);
            rect.transform.localScale = Vector3.one;

            _sceneViews.Add(view);
            SetSceneButtonActions(view);
        }
    }

    private string CurrentSceneName
    {
        get { return SceneManager.GetActiveScene().name; }
    }
    void UpdateBundleList()
    {
        Debug.Log("Updating view for bundle list");
        ClearBundleViews();
        LoadExistingBundleViews();
    }

    void OnIconDownloaded(string bundleName)
    {
        // Looks up the first bundle view with that name; a miss, such as the active scene's
        // bundle, is only logged.
        BundleView view = _bundleViews.FirstOrDefault(t => t.bundleName == bundleName);
        if (view != null)
        {
            string iconPath = BundleUtils.GetBundleIconPath(bundleName);
            if (FileUtils.FileExists(iconPath))
            {
                Sprite sprite = Utils.GetSprite(iconPath);

                if (sprite != null)
                    view.icon.sprite = sprite;
                else
                {
                    Debug.LogError("Sprite is null");
                }
            }
            else
            {
                Debug.LogError("File [" + iconPath + "] doesn't exist");
            }
        }
        else
        {
            Debug.LogError("View for [" + bundleName + "] not found");            
        }
    }

    void UpdateBundleView(string bundleName)
    {
        BundleView view = _bundleViews.FirstOrDefault(t => t.bundleName == bundleName);
        if (view != null)
            view.ShowActiveButton();
    }

    /// <summary>
    /// Refreshes the buttons of every bundle view; static scene views are left alone.
    /// </summary>
    public void UpdateButtonStates()
    {
        foreach (BundleView view in _bundleViews)
            view.ShowActiveButton();
    }

    private void SetSceneButtonActions(BundleView view)
    {
        view.playButton.onClick.AddListener(() =>
        {
            // Static scenes load by scene name, without any bundle checks.
            LoadingSceneController.LoadScene(view.bundleName);
        });
    }

    private void SetBundleButtonActions(BundleView view)
    {
        // Play button action
        view.playButton.onClick.AddListener(() =>
        {
            // Blocked below GameConfig.MinDlcLevel unless the season pass is owned; the info
            // window then shows the NeedHigherLevelKey term.
            if (RpgPlayerController.Instance.RPGSYS.CurrentLevel < Velnotia.Config.GameConfig.MinDlcLevel && !RpgData.PurchasedSeasonPass)
            {
                ShowWindow("NeedHigherLevelKey");
                return;
            }

            // A valid bundle file is loaded; otherwise the view's buttons are refreshed instead.
            if (BundleUtils.BundleExistsAndValid(view.bundleName))
                LoadingSceneController.LoadBundle(view.bundleName);
            else
                view.ShowActiveButton();
        });

        // Download button action
        view.downloadButton.onClick.AddListener(() =>
        { 
            if (RpgPlayerController.Instance != null && RpgPlayerController.Instance.RPGSYS.CurrentLevel < Velnotia.Config.GameConfig.MinDlcLevel && !RpgData.PurchasedSeasonPass)
            {
                ShowWindow("NeedHigherLevelKey");
                return;
            }

            LoadSceneUI.Instance.OpenWindowForbundle(view.bundleName);
        });

        view.buyButton.onClick.AddListener(() =>
        {
            // Season pass owners never pay: the button state is refreshed and no coins are spent.
            if (RpgData.PurchasedSeasonPass)
            {
                view.ShowActiveButton();
                return;
            }

            if (RpgPlayerController.Instance != null && RpgPlayerController.Instance.RPGSYS.CurrentLevel < Velnotia.Config.GameConfig.MinDlcLevel)
            {
                ShowWindow("NeedHigherLevelKey");
                return;
            }
            // The comparison is >=, so a balance equal to the price, for example 100 coins for a
            // price of 100, is enough. Coins are reduced before the purchase is recorded.
            if (RpgData.CoinsAmount >= view.price)
            {
                RpgData.ReduceCoins(view.price);
                BundleUtils.PurchaseBundle(view.bundleName);
                view.ShowActiveButton();
            }
            else
            {
                ShowWindow("NotEnoughCoinsKey", true);
            }
        });
    }

    public void ShowSceneList()
    {
        window.SetActive(true);

        if (OnShowList != null)
            OnShowList();
    }

    public void HideSceneList()
    {
        window.SetActive(false);

        if (OnHideList != null)
            OnHideList();
    }

    /// <summary>
    /// key is a localization term shown in the info window; the shop button appears only when
    /// showShop is true, as it is for NotEnoughCoinsKey.
    /// </summary>
    private void ShowWindow(string key, bool showShop = false)
    {
        infoWidnow.SetActive(true);
        infoWidnowtext.SetTerm(key);
        shopButton.gameObject.SetActive(showShop);
    }

}
