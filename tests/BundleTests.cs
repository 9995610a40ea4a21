/*
 * Drives the downloadable-location feature end to end against a local HTTPS bundle server.
 * StartServer runs once for the class and routes HTTP through the server's proxy, with the
 * server's certificate trusted. The constructor runs before each test; it clears host failures,
 * the delay and the bundle folders, and notes how many requests are already logged. Publish and
 * PublishList write what the game fetches, the UI helpers wire components as prefabs would, and
 * Pump advances millisecond frames in real time until a condition holds. The tests cover host
 * fallback, buying, hash-checked downloads, playing a bundle scene, the level gate, failure,
 * cancelling and list versions.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using I2.Loc;
using StandIn;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Velnotia;
using Velnotia.BoomLib;
using Xunit;

// Downloadable locations; the game's two hosts reach the bundle-server stand-in through the proxy.
public class BundleTests : GameTest
{
    /// <summary>
    /// Host One is asked first; tests mark it failing to check that the same path is then requested
    /// from Two.
    /// </summary>
    const string One = "bundles-one.example", Two = "bundles-two.example";
    /// <summary>
    /// A fresh folder per run, named with a Guid, that holds the published bundles and the
    /// temporary home directory.
    /// </summary>
    static readonly string Root = Path.Combine(Path.GetTempPath(), "bundle-server-" + Guid.NewGuid().ToString("N"));
    /// <summary>
    /// Static initialization calls StartServer once, before any instance is built, so every test
    /// shares one server and its request log.
    /// </summary>
    static readonly BundleServer Server = StartServer();
    /// <summary>
    /// The length of the shared request log when this test began; Asked skips those entries, so
    /// requests from earlier tests never satisfy a check.
    /// </summary>
    readonly int _asked;

    // The proxy as https_proxy would set it (the test host read its variables before the server had a port), and
    // the server's authority trusted in the user's store, under a temporary HOME so the machine's own is untouched.
    static BundleServer StartServer()
    {
        var server = new BundleServer(Root);
        // Both the HttpClient and the WebRequest default proxies are set, so requests through
        // either HTTP stack reach the server.
        HttpClient.DefaultProxy = WebRequest.DefaultWebProxy = new WebProxy(server.ProxyUrl);
        // HOME is changed before the store is opened because on Linux .NET keeps the current
        // user's certificate stores under the home directory.
        Environment.SetEnvironmentVariable("HOME", Path.Combine(Root, "home"));
        using (var store = new X509Store(StoreName.Root, StoreLocation.CurrentUser))
        {
            store.Open(OpenFlags.ReadWrite);
            // Only the certificate's raw encoded bytes are reloaded, so the stored entry carries
            // no private key.
            store.Add(X509CertificateLoader.LoadCertificate(server.Certificate.RawData));
        }
        return server;
    }

    public BundleTests()
    {
        // xUnit builds a new instance for each test, so this reset runs before every one of them.
        Server.DelayMs = 0;
        foreach (string host in new[] { One, Two }) Server.SetHostFailing(host, false);
        _asked = Server.Requests.Count;
        // Removes both the server's published bundles and the game's downloaded ones under
        // persistentDataPath, so no earlier download still counts as present or valid.
        foreach (string dir in new[] { Path.Combine(Root, "bundles"), Path.Combine(Application.persistentDataPath, "bundles") })
            if (Directory.Exists(dir)) Directory.Delete(dir, true);
        // Recreated empty because Publish and PublishList write into it.
        Directory.CreateDirectory(Path.Combine(Root, "bundles"));
    }

    /// <summary>
    /// Appends six hex digits of a Guid, e.g. "snow" becomes something like "snow4a07c2", so bundle
    /// names differ between tests that share the server and the game's saved purchases.
    /// </summary>
    static string Unique(string name) => name + Guid.NewGuid().ToString("N").Substring(0, 6);

    /// <summary>
    /// Matches a log entry made of GET, the https scheme, the host, /bundles/ and the path, so
    /// paths are given relative to the bundles folder, e.g. snow/snow.json.
    /// </summary>
    bool Asked(string host, string path) => Server.Requests.Skip(_asked).Contains("GET https://" + host + "/bundles/" + path);

    // Millisecond frames while the real requests run, so the game's timeouts (in game time) don't run out.
    static void Pump(Func<bool> until)
    {
        for (var clock = Stopwatch.StartNew(); !until() && clock.ElapsedMilliseconds < 8000; Thread.Sleep(1)) EngineHost.Frame(0.001f);
        // Re-evaluating the condition lets a run that hit the 8000 ms wall-clock limit fail here
        // with "timed out" rather than at a later assert.
        Assert.True(until(), "timed out");
    }

    // On the server: the bundle file (one scene path a line), its descriptor and a PNG header as icon.
    static void Publish(string name, string hash = null)
    {
        // The layout the game requests: a folder per bundle holding <name>.bundle, <name>.json and
        // <name>.png.
        string dir = Path.Combine(Root, "bundles", name);
        Directory.CreateDirectory(dir);
        byte[] file = Encoding.UTF8.GetBytes("Assets/Scenes/Snowland.unity\n");
        File.WriteAllBytes(Path.Combine(dir, name + ".bundle"), file);
        // Md5Hash defaults to the uppercase hex MD5 of the bundle bytes, which the game's
        // validation accepts; passing a hash publishes a mismatching descriptor for the bad-file
        // case.
        File.WriteAllText(Path.Combine(dir, name + ".json"), "{\"Md5Hash\":\"" + (hash ?? Convert.ToHexString(MD5.HashData(file))) + "\"}");
        File.WriteAllBytes(Path.Combine(dir, name + ".png"), new byte[] { 0x89, 80, 78, 71, 13, 10, 26, 10, 0, 0, 0, 13, 73, 72, 68, 82, 0, 0, 0, 8, 0, 0, 0, 8 });
    }

    static void PublishList(int version, params string[] names)
    {
        // Each entry gets a descName of the name plus "Desc" and a price of 100, so PublishList(1,
        // "a") writes {"bundles":[{"name":"a","descName":"aDesc","price":100}],"version":1}.
        string items = string.Join(",", names.Select(n => "{\"name\":\"" + n + "\",\"descName\":\"" + n + "Desc\",\"price\":100}"));
        // The first test publishes version 2 over a saved list, and the last republishes version 1
        // and expects the downloaded files to be kept.
        File.WriteAllText(Path.Combine(Root, "bundles", "list.json"), "{\"bundles\":[" + items + "],\"version\":" + version + "}");
    }

    static GameObject Window(string name)
    {
        // Created and then hidden, so an activeSelf check shows whether game code opened it.
        var go = new GameObject(name);
        go.SetActive(false);
        return go;
    }

    // A list row as its prefab holds it (under an inactive holder: an asset is not in the scene).
    static GameObject Row(string bundle, Transform holder)
    {
        // A null bundle names the object BundleView and leaves bundleName null, giving the
        // template row used as viewPrefab.
        var v = Part<RectTransform>(bundle ?? "BundleView", holder).gameObject.AddComponent<BundleView>();
        v.bundleName = bundle;
        v.icon = Part<Image>("icon", v);
        v.descLabel = Part<Localize>("desc", v);
        v.priceLabel = Part<Text>("price", v);
        v.playButton = Part<Button>("play", v);
        v.downloadButton = Part<Button>("download", v);
        v.buyButton = Part<Button>("buy", v);
        return v.gameObject;
    }

    static BundleListViewController ListView(params string[] builtIn)
    {
        var prefabs = Window("prefabs").transform;
        var go = Inactive("BundleList");
        var l = go.AddComponent<BundleListViewController>();
        l.window = Window("window");
        l.scrollBar = Part<Scrollbar>("scroll");
        l.listContent = Part<RectTransform>("content");
        l.viewPrefab = Row(null, prefabs);
        // Built-in rows carry scene names such as StartSceneIsland rather than downloaded bundle
        // names.
        l.staticScenes = builtIn.Select(s => Row(s, prefabs)).ToArray();
        l.infoWidnow = Window("info");
        l.infoWidnowtext = Part<Localize>("info text", l.infoWidnow.transform);
        l.shopButton = Window("shop");
        // Activated only after every field is assigned.
        go.SetActive(true);
        return l;
    }

    static LoadSceneUI LoadWindow()
    {
        var go = Inactive("LoadSceneUI");
        var ui = go.AddComponent<LoadSceneUI>();
        ui.loadWindow = Window("load window");
        ui.downloadingPanel = Window("downloading");
        // The bar sits on an Image inside the downloading panel; Progress reads its horizontal
        // scale.
        ui.progressBar = Part<Image>("bar", ui.downloadingPanel.transform).gameObject.AddComponent<ProgressBar>();
        ui.downloadButton = Window("download");
        ui.playButton = Window("play");
        ui.failedNotice = Window("failed");
        go.SetActive(true);
        return ui;
    }

    static ProgressBar Bar() => Part<Image>("bar").gameObject.AddComponent<ProgressBar>();

    static void Loader()
    {
        // Tests build the loading scene's controller right after the game switches to LoadScene,
        // then pump until the target scene is active.
        var go = Inactive("LoadingSceneController");
        go.AddComponent<LoadingSceneController>().progressBar = Bar();
        go.SetActive(true);
    }

    static AssetBundleManager Manager() => new GameObject("AssetBundleManager").AddComponent<AssetBundleManager>();
    /// <summary>
    /// Where(v =&gt; v) uses the UnityEngine object bool conversion to drop rows that no longer
    /// count as alive.
    /// </summary>
    static BundleView[] Rows(BundleListViewController l) => l.listContent.GetComponentsInChildren<BundleView>().Where(v => v).ToArray();
    /// <summary>
    /// Single fails the test if the bundle has no row or more than one.
    /// </summary>
    static BundleView RowOf(BundleListViewController l, string bundle) => Rows(l).Single(v => v.bundleName == bundle);
    static void Click(Button b) => b.OnPointerClick(null);
    /// <summary>
    /// Returns the term only while the info window is shown, so comparing it with a key also checks
    /// that the window opened.
    /// </summary>
    static string Info(BundleListViewController l) => l.infoWidnow.activeSelf ? l.infoWidnowtext.Term : null;
    static float Progress(LoadSceneUI ui) => ui.progressBar.Image.rectTransform.localScale.x;

    // The persistent manager and the menu's list, once the list and icons have come.
    static BundleListViewController Menu(params string[] bundles)
    {
        foreach (string b in bundles) Publish(b);
        PublishList(1, bundles);
        Manager();
        var list = ListView();
        Pump(() => bundles.All(b => Rows(list).Any(v => v.bundleName == b && v.icon.sprite != null)));
        return list;
    }

    [Fact]
    public void ListComesFromTheMirrorWhenTheFirstServerFailsAndShowsItsLocationsWithIcons()
    {
        string old = Unique("old"), snow = Unique("snow"), here = Unique("here");
        foreach (string b in new[] { old, snow, here }) Publish(b);
        // The manager reads this saved list, which names only old, together with old's local
        // bundle file when it is created, as the first Bundles assert shows.
        FileUtils.ObjToEncryptedJsonFile(new AssetBundleList { bundles = { new BundleItem(old, "", 1) } }, BundleUtils.GetBundleListPath());
        File.WriteAllText(BundleUtils.GetBundlePath(old), "Assets/Scenes/Old.unity");
        PublishList(2, snow, here);
        // here is both a built-in row and on the server list, and is the active scene; the rows
        // expected below include no entry for it.
        SceneManager.LoadScene(here);
        // The list request must fall over to Two.
        Server.SetHostFailing(One, true);

        var manager = Manager();
        Assert.Equal(new[] { old }, manager.Bundles.Select(b => b.name));
        var list = ListView("StartSceneIsland", here);
        Pump(() => Rows(list).Any(v => v.bundleName == snow && v.icon.sprite != null));
        EngineHost.Frame();
        Assert.True(Asked(One, "list.json") && Asked(Two, "list.json"));
        Assert.Equal(new[] { snow, here }, manager.Bundles.Select(b => b.name));
        // Version 2 does not contain old, so old's local bundle file is removed.
        Assert.False(File.Exists(BundleUtils.GetBundlePath(old)));
        // The saved list is rewritten encrypted, so the plain key name does not appear in the
        // file.
        Assert.DoesNotContain("bundles", File.ReadAllText(BundleUtils.GetBundleListPath()));
        Assert.Equal(new[] { "StartSceneIsland", snow }, Rows(list).Select(v => v.bundleName));
        BundleView row = RowOf(list, snow);
        Assert.Equal(snow, row.icon.sprite.name);
        Assert.True(row.buyButton.gameObject.activeSelf);
        // A bundle not yet bought offers only buy, while the built-in first row can be played at
        // once.
        Assert.False(row.playButton.gameObject.activeSelf || row.downloadButton.gameObject.activeSelf);
        Assert.True(Rows(list)[0].playButton.gameObject.activeSelf);
        NoErrors();
    }

    [Fact]
    public void BuyTakesThePriceOrAsksForCoinsWithTheShop()
    {
        string snow = Unique("snow");
        BundleView row = RowOf(Menu(snow), snow);
        var list = BundleListViewController.I;
        // Caps the balance at 50, below the price of 100 that PublishList sets.
        if (RpgData.CoinsAmount > 50) RpgData.ReduceCoins(RpgData.CoinsAmount - 50);
        int coins = RpgData.CoinsAmount;

        Click(row.buyButton);
        Assert.Equal("NotEnoughCoinsKey", Info(list));
        Assert.True(list.shopButton.activeSelf);
        // A refused buy changes neither the coins nor the purchase record.
        Assert.Equal(coins, RpgData.CoinsAmount);
        Assert.False(BundleUtils.IsBundlePurchased(snow));

        // With 100 more coins the price is affordable, and paying it brings the balance back to
        // the captured value.
        RpgData.AddCoins(100);
        Click(row.buyButton);
        Assert.Equal(coins, RpgData.CoinsAmount);
        Assert.True(BundleUtils.IsBundlePurchased(snow));
        Assert.False(row.buyButton.gameObject.activeSelf);
        Assert.True(row.downloadButton.gameObject.activeSelf);
        NoErrors();
    }

    [Fact]
    public void DownloadButtonOpensTheWindowThatDownloadsAndValidatesTheBundle()
    {
        string snow = Unique("snow");
        var list = Menu(snow);
        var ui = LoadWindow();
        // The purchase is recorded directly and UpdateButtonStates refreshes the rows, so the
        // download button shows without paying.
        BundleUtils.PurchaseBundle(snow);
        list.UpdateButtonStates();
        BundleView row = RowOf(list, snow);

        Click(row.downloadButton);
        Assert.True(ui.loadWindow.activeSelf && ui.downloadingPanel.activeSelf);
        // Progress starts at a scale of 0 and must reach 1 when the download finishes.
        Assert.Equal(0f, Progress(ui));
        Pump(() => ui.playButton.activeSelf);
        // Both the descriptor and the bundle come from the first host while it works.
        Assert.True(Asked(One, snow + "/" + snow + ".json") && Asked(One, snow + "/" + snow + ".bundle"));
        Assert.True(BundleUtils.BundleExistsAndValid(snow));
        Assert.Equal(1f, Progress(ui));
        Assert.False(ui.downloadingPanel.activeSelf || ui.downloadButton.activeSelf || ui.failedNotice.activeSelf);
        Assert.True(row.playButton.gameObject.activeSelf);
        NoErrors();
    }

    [Fact]
    public void PlayLoadsTheBundleSceneAndLeavingUnloadsIt()
    {
        string snow = Unique("snow");
        new GameObject("Ads").AddComponent<AdsController>();
        new Outing();
        // As the gating test shows, this flag lifts the DLC level requirement; the finally block
        // removes it so later tests see no pass.
        PlayerPrefs.SetInt("velnotia_seasonPass", 1);
        try
        {
            var list = Menu(snow);
            string file = BundleUtils.GetBundlePath(snow);
            // Installs the published bundle locally and saves a descriptor with its MD5 and
            // DownloadedCompletely set, so the bundle counts as downloaded without any request.
            File.Copy(Path.Combine(Root, "bundles", snow, snow + ".bundle"), file);
            BundleUtils.SaveBundleDescriptor(snow, new BundleDescriptor(Convert.ToHexString(MD5.HashData(File.ReadAllBytes(file)))) { DownloadedCompletely = true });
            list.UpdateButtonStates();

            Click(RowOf(list, snow).playButton);
            // Play first switches to the LoadScene scene; the bundle's scene follows once a loader
            // exists.
            Assert.Equal("LoadScene", SceneManager.GetActiveScene().name);
            Loader();
            Pump(() => SceneManager.GetActiveScene().name == "Snowland");
            // The bundle file's one line, Assets/Scenes/Snowland.unity, yields the scene name
            // Snowland.
            Assert.Equal("Snowland", AssetBundleManager.BundleSceneName);
    
            LoadingSceneController.LoadScene("StartSceneIsland");
            Loader();
            Pump(() => SceneManager.GetActiveScene().name == "StartSceneIsland");
            // Leaving for a built-in scene unloads the bundle and clears the scene name to empty.
            Assert.False(AssetBundleManager.Instance.BundleLoaded());
            Assert.Equal("", AssetBundleManager.BundleSceneName);
            NoErrors();
        }
        finally
        {
            PlayerPrefs.DeleteKey("velnotia_seasonPass");
        }
    }

    [Fact]
    public void BuyAndDownloadWaitForTheDlcLevelUnlessTheSeasonPass()
    {
        string snow = Unique("snow"), ice = Unique("ice");
        // Removing the player's stored level drops it below MinDlcLevel, which the next line
        // checks.
        PlayerPrefs.DeleteKey("velnotia_rpgsys_lvlforobj_" + Outing.PlayerId);
        Assert.True(new Outing().PlayerRpg.CurrentLevel < Velnotia.Config.GameConfig.MinDlcLevel);
        var list = Menu(snow, ice);
        var ui = LoadWindow();
        // ice is owned, so its download button shows, while snow still offers only buy.
        BundleUtils.PurchaseBundle(ice);
        list.UpdateButtonStates();
        // There are enough coins for the price, so any refusal below comes from the level, and no
        // shop button is offered.
        RpgData.AddCoins(100);
        int coins = RpgData.CoinsAmount;

        Click(RowOf(list, snow).buyButton);
        Assert.Equal("NeedHigherLevelKey", Info(list));
        Assert.False(list.shopButton.activeSelf);
        // Hidden again so the next Info call sees only what the download click shows.
        list.infoWidnow.SetActive(false);
        Click(RowOf(list, ice).downloadButton);
        Assert.Equal("NeedHigherLevelKey", Info(list));
        Assert.False(ui.loadWindow.activeSelf);

        PlayerPrefs.SetInt("velnotia_seasonPass", 1);
        try
        {
            // With the pass, buy goes straight to showing download.
            Click(RowOf(list, snow).buyButton);
            Assert.True(RowOf(list, snow).downloadButton.gameObject.activeSelf);
        }
        finally
        {
            PlayerPrefs.DeleteKey("velnotia_seasonPass");
        }
        // Once the pass is removed, the balance is unchanged and snow is not recorded as
        // purchased, so the pass unlocked the download without a sale.
        Assert.Equal(coins, RpgData.CoinsAmount);
        Assert.False(BundleUtils.IsBundlePurchased(snow));
        NoErrors();
    }

    [Fact]
    public void DownloadFallsBackToTheMirrorReportsBadOrUnreachableFilesAndCancels()
    {
        string snow = Unique("snow"), bad = Unique("bad"), gone = Unique("gone"), slow = Unique("slow");
        Menu(snow, bad, gone, slow);
        var ui = LoadWindow();
        // Republished after the menu has loaded, with a hash that cannot match the file, so its
        // download fails validation.
        Publish(bad, "0123456789ABCDEF0123456789ABCDEF");

        Server.SetHostFailing(One, true);
        // With One failing, both of snow's files must come from Two.
        ui.OpenWindowForbundle(snow);
        Pump(() => ui.playButton.activeSelf);
        Assert.True(Asked(Two, snow + "/" + snow + ".json") && Asked(Two, snow + "/" + snow + ".bundle"));

        ui.OpenWindowForbundle(bad);
        Pump(() => ui.failedNotice.activeSelf);
        Assert.True(ui.downloadButton.activeSelf);
        Assert.False(BundleUtils.BundleExistsAndValid(bad));

        // With both hosts failing, gone cannot be fetched; the panel closes and download is
        // offered again.
        Server.SetHostFailing(Two, true);
        ui.OpenWindowForbundle(gone);
        Pump(() => ui.failedNotice.activeSelf);
        Assert.True(ui.downloadButton.activeSelf && !ui.downloadingPanel.activeSelf);

        Server.SetHostFailing(One, false);
        // A 1500 ms server delay keeps the transfer running long enough to observe partial
        // progress and cancel it.
        Server.DelayMs = 1500;
        ui.OpenWindowForbundle(slow);
        // Waits for progress strictly between 0 and 1, then cancels in the middle of the download.
        Pump(() => Progress(ui) > 0f);
        Assert.True(Progress(ui) < 1f);
        ui.CancelBtn();
        Pump(() => ui.downloadButton.activeSelf);
        Assert.False(ui.failedNotice.activeSelf || ui.playButton.activeSelf);
        Assert.False(BundleUtils.BundleExistsAndValid(slow));
        // Only exceptions are ruled out here, rather than the NoErrors call the other tests end
        // with.
        Assert.DoesNotContain(EngineHost.Logs, l => l.Type == LogType.Exception);
    }

    [Fact]
    public void AListOfTheSameVersionKeepsTheDownloadedFiles()
    {
        string snow = Unique("snow"), ice = Unique("ice");
        Menu(snow);
        // A local file for snow, which the republished list keeps.
        File.WriteAllText(BundleUtils.GetBundlePath(snow), "Assets/Scenes/Snowland.unity");
        Publish(ice);
        // The same version 1 that Menu published, now with ice added.
        PublishList(1, snow, ice);

        AssetBundleManager.Instance.DownloadBundleList();
        Pump(() => AssetBundleManager.Instance.Bundles.Count == 2);
        // Unlike the version change in the first test, an equal version leaves snow's file in
        // place.
        Assert.True(File.Exists(BundleUtils.GetBundlePath(snow)));
        NoErrors();
    }
}
