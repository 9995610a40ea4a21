/*
 * Drives the outing's gameplay through the engine host: each test builds an Outing, adds extra
 * windows and trigger zones with the private helpers at the bottom, then advances time with
 * EngineHost.Frame or Run and asserts on active flags, rewards, health, scenes and analytics
 * events. The helpers build objects inactive, fill their fields and only then activate them, so
 * components wake on a wired object. Entering a zone means moving it onto the player; leaving
 * means moving it to Far and running a frame. Most tests end with NoErrors, so any error or
 * exception logged while the frames ran fails them.
 */
using System;
using System.Linq;
using System.Reflection;
using StandIn;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Velnotia;
using Xunit;

// The outing's flow: eating, grabbing, drinking, death and restart, pause, and travel between scenes.
public class FlowTests : GameTest
{
    /// <summary>
    /// Zones and the prey are moved to this spot to put them out of the player's reach. Moving a
    /// zone here and then running one frame is how the tests make the player leave it.
    /// </summary>
    private static readonly Vector3 Far = new Vector3(60f, 0f, 60f);

    [Fact]
    public void HoldingTheEatButtonOverADeadPreyPaysTheRewardsAndClosesTheWindow()
    {
        var o = new Outing();
        // Counted before any setup, so the final assertion checks for exactly one new eat_prey
        // event, whatever was logged before.
        int events = AnalyticsHost.Events.Count(e => e.Name == "eat_prey");
        KillPreyAndWalkUp(o);
        Assert.True(o.EatWindow.Root.activeSelf);

        // The player is wounded first so the health reward has room to show. At full health the
        // check below would have nothing to measure.
        o.Player.TakeDamage(30);
        int xp = o.PlayerRpg.TotalXp;
        int health = o.PlayerHealth.CurrentHealth;
        // The button is held for 2.5 s of game time, which the test expects to be long enough for
        // the eat progress to complete before it is released.
        o.EatButton.OnDown();
        EngineHost.Run(2.5f);
        o.EatButton.OnUp();
        EngineHost.Frame();

        Assert.False(o.EatWindow.Root.activeSelf);
        // The XP gain is the prey's rewardXp times the coins-and-experience multiplier. For
        // example, with a multiplier of 2 and rewardXp 15, TotalXp must grow by exactly 30.
        Assert.Equal(xp + RpgData.MultyplierCoinsAndExperience * o.Player.STATS.rewardXp, o.PlayerRpg.TotalXp);
        // Only a lower bound is asserted: the health reward must at least be added, whatever else
        // changed health during the hold.
        Assert.True(o.PlayerHealth.CurrentHealth >= health + o.Player.STATS.rewardHealth);
        Assert.Equal(events + 1, AnalyticsHost.Events.Count(e => e.Name == "eat_prey"));
        NoErrors();
    }

    [Fact]
    public void GrabCarriesThePreyAndTheSecondPressOrDeathDropsIt()
    {
        var o = new Outing();
        KillPreyAndWalkUp(o);

        // The first Grab reparents the prey to the player's MouthParent and flags it as held. The
        // eat controls hide while it is carried.
        o.EatWindow.Grab();
        EngineHost.Run(0.7f);
        Assert.Same(o.Player.MouthParent, o.Prey.transform.parent);
        Assert.True(o.Prey.IsGrabInMouse);
        Assert.False(o.EatWindow.EatGroup.activeSelf);

        // The second Grab toggles it back: the prey has no parent, the flag is off and the eat
        // controls show again.
        o.EatWindow.Grab();
        EngineHost.Run(0.7f);
        Assert.Null(o.Prey.transform.parent);
        Assert.False(o.Prey.IsGrabInMouse);
        Assert.True(o.EatWindow.EatGroup.activeSelf);
        // The dropped body lies on the ground, and walking 5 m on past it closes the window.
        Assert.Equal(0f, o.Prey.transform.position.y, 3);
        EngineHost.SetAxis("Vertical", 1f);
        EngineHost.Run(2.5f);
        EngineHost.SetAxis("Vertical", 0f);
        Assert.False(o.EatWindow.Root.activeSelf);

        // Dying while carrying drops the prey and closes the window.
        o.EatWindow.Grab();
        EngineHost.Run(0.7f);
        // This much damage is lethal, as the death tests below show. The 0.7 s wait that follows
        // lets the death handling run before the drop is checked.
        o.Player.TakeDamage(10000);
        EngineHost.Run(0.7f);
        Assert.Null(o.Prey.transform.parent);
        Assert.False(o.EatWindow.Root.activeSelf);
        NoErrors();
    }

    [Fact]
    public void TheWaterOffersADrinkOutsideOrPastTheLagoonAndLeavingClosesIt()
    {
        var o = new Outing();
        var drink = Window<DrinkUIController>("DrinkWindow");
        // The drink window's button reuses EatButtonController and needs a ProgressBar. It sits
        // under the window's Root so it shows and hides with the window.
        var button = new GameObject("DrinkButton").AddComponent<EatButtonController>();
        button.transform.SetParent(drink.Root.transform, false);
        button.ProgressBar = new GameObject("Progress").AddComponent<ProgressBar>();
        var water = Zone<WatterTrigger>("Water", o.Player.transform.position);
        // For home water, whether a drink is offered follows the lagoon unlock state in saved
        // data. The assertion therefore compares against IsHomeElementUnlocked rather than a fixed
        // value.
        water.GetComponent<WatterTrigger>().IsHomeLocation = true;
        EngineHost.Frame();
        Assert.Equal(RpgData.IsHomeElementUnlocked(HomeItemType.ISLAND_DECOR_LAGUNA), drink.Root.activeSelf);
        // The player leaves the water first, and only then is the home flag cleared. Re-entering
        // after that runs the non-home rules, which offer the drink unconditionally.
        water.transform.position = Far;
        EngineHost.Frame();
        water.GetComponent<WatterTrigger>().IsHomeLocation = false;
        water.transform.position = o.Player.transform.position;
        EngineHost.Frame();
        Assert.True(drink.Root.activeSelf);

        int xp = o.PlayerRpg.TotalXp;
        button.OnDown();
        EngineHost.Run(2.5f);
        button.OnUp();
        // Finishing the drink closes the window and pays XP by the same formula as eating prey.
        Assert.False(drink.Root.activeSelf);
        Assert.Equal(xp + RpgData.MultyplierCoinsAndExperience * o.Player.STATS.rewardXp, o.PlayerRpg.TotalXp);

        water.transform.position = Far;
        EngineHost.Frame();
        // Leaving the water must clear the button's completion callback; the test checks the field
        // itself.
        Assert.Null(button.OnEatCompleted);
        NoErrors();
    }

    [Fact]
    public void DeathOffersTheVideoFirstThenRestartsPlainlyAtTheMarker()
    {
        var o = new Outing();
        var offer = Window<RessurectFullHpUIController>("RessurectFullHp");
        // NextScene selects the death rules. On GameSceneIsland the first death offers a
        // full-health revival; the snow scene is covered by the next test.
        CoreConfig.NextScene = "GameSceneIsland";
        o.Prey.transform.position = Far;
        // The marker is placed off the origin at (3, 0, 4), so a restart must put the player
        // exactly there, which cannot be mistaken for staying in place.
        o.PlayerPosMarker.transform.position = new Vector3(3f, 0f, 4f);

        o.Player.TakeDamage(10000);
        EngineHost.Frame();
        // On the death frame the collider is already off and the joystick hidden. AssertRestarted
        // later checks that both come back.
        Assert.False(o.Player.GetComponent<Collider>().enabled);
        Assert.False(o.Joystick.gameObject.activeSelf);
        // About three seconds after death the offer window is open, and the player still counts as
        // dead while it shows.
        EngineHost.Run(3.1f);
        Assert.True(offer.Root.activeSelf);
        Assert.True(o.PlayerHealth.isDead());

        // Accepting the offer restores full health and places the player at the marker.
        offer.RessurectWithFull();
        EngineHost.Frame();
        AssertRestarted(o, o.PlayerHealth.MaxHealth);

        // A second death in the same outing gets no offer: after the same wait the player is
        // already back at half MaxHealth. Integer division applies, so a MaxHealth of 75 gives 37.
        o.Player.TakeDamage(10000);
        EngineHost.Run(3.1f);
        Assert.False(offer.Root.activeSelf);
        AssertRestarted(o, o.PlayerHealth.MaxHealth / 2);
        NoErrors();
    }

    [Fact]
    public void DecliningTheVideoRestartsAndTheSnowSceneNeverOffersIt()
    {
        var o = new Outing();
        var offer = Window<RessurectFullHpUIController>("RessurectFullHp");
        o.Prey.transform.position = Far;

        // In the snow scene no offer appears, and the plain half-health restart follows the wait
        // directly.
        CoreConfig.NextScene = "snowscene";
        o.Player.TakeDamage(10000);
        EngineHost.Run(3.1f);
        Assert.False(offer.Root.activeSelf);
        AssertRestarted(o, o.PlayerHealth.MaxHealth / 2);

        // Back on the island, the test dies twice more and expects the offer to be open after the
        // last death. Close then declines it and gives the same plain restart.
        CoreConfig.NextScene = "GameSceneIsland";
        o.Player.TakeDamage(10000);
        EngineHost.Run(3.1f);
        o.Player.TakeDamage(10000);
        EngineHost.Run(3.1f);
        Assert.True(offer.Root.activeSelf);
        offer.Close();
        EngineHost.Frame();
        Assert.False(offer.Root.activeSelf);
        AssertRestarted(o, o.PlayerHealth.MaxHealth / 2);
        NoErrors();
    }

    [Fact]
    public void PauseFreezesThePlayerAndTheMenuResumesRestartsOrLeaves()
    {
        SceneManager.LoadScene("GameSceneIsland");
        var o = new Outing();
        var menu = Window<PauseMenuUIController>("PauseMenu");
        o.Prey.transform.position = Far;

        // The pause button sets timeScale to 0, opens the menu and stops the player's Animator.
        // Resume brings back timeScale 1 and closes the menu.
        new GameObject("PauseBtn").AddComponent<PauseBtnController>().OnCkickAction();
        Assert.Equal(0f, Time.timeScale);
        Assert.True(menu.Root.activeSelf);
        Assert.Equal(0f, o.Player.GetComponent<Animator>().speed);
        menu.ResumeBtnAction();
        Assert.Equal(1f, Time.timeScale);
        Assert.False(menu.Root.activeSelf);

        // The photo booth's pause: time runs on, the player stays put.
        Vector3 start = o.Player.transform.position;
        // PauseWithoutTime leaves timeScale running but blocks movement: half a second of full
        // forward input leaves the position unchanged.
        o.Game.PauseWithoutTime();
        EngineHost.SetAxis("Vertical", 1f);
        EngineHost.Run(0.5f);
        Assert.Equal(start, o.Player.transform.position);
        // After ResumeWithourTime the same input must move the player more than 0.5 m forward
        // within 0.5 s.
        o.Game.ResumeWithourTime();
        EngineHost.Run(0.5f);
        EngineHost.SetAxis("Vertical", 0f);
        Assert.True(o.Player.transform.position.z > start.z + 0.5f);

        // Restarting from the paused menu puts the player back at the marker and also restores
        // timeScale 1.
        o.Game.PauseGame();
        menu.Open();
        menu.RestartBtnAction();
        Assert.Equal(o.PlayerPosMarker.transform.position, o.Player.transform.position);
        Assert.Equal(1f, Time.timeScale);

        // Going to the main menu passes through LoadScene, with StartSceneIsland queued as
        // NextScene.
        menu.MainMenuBtnAction();
        EngineHost.Frame();
        Assert.Equal("LoadScene", SceneManager.GetActiveScene().name);
        Assert.Equal("StartSceneIsland", CoreConfig.NextScene);
        NoErrors();
    }

    [Fact]
    public void TheLoadingSceneOpensTheFirstSceneByTheTutorialThenThePlayButtonsScene()
    {
        // Static fields outlive GameTest's per-test reset. This private flag is therefore set back
        // to false by reflection before the loading controller is built.
        typeof(LoadingSceneController).GetField("_isInited", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        // The first scene depends on saved tutorial progress: TutorialSceneIsland until the
        // tutorial has ended, StartSceneIsland after that.
        string first = RpgData.IsGameTutorialEnded ? "StartSceneIsland" : "TutorialSceneIsland";
        AudioConfig.Init();
        new GameObject("Ads").AddComponent<AdsController>();
        BundleManager();

        // The minimum load time is 0.5 s. At 0.3 s the scene is still LoadScene and the bar has
        // not reached full width; by 1.3 s the first scene is active.
        ProgressBar bar = LoadingScene();
        EngineHost.Run(0.3f);
        Assert.Equal("LoadScene", SceneManager.GetActiveScene().name);
        Assert.True(bar.Image.rectTransform.localScale.x < 1f);
        EngineHost.Run(1f);
        Assert.Equal(first, SceneManager.GetActiveScene().name);

        var start = new GameObject("Start").AddComponent<StartSceneController>();
        int events = AnalyticsHost.Events.Count;
        start.OpenFb();
        start.OpenTw();
        start.OpenVk();
        // Each of the three open calls must open a different URL and log one analytics event.
        Assert.Equal(3, EngineHost.OpenedUrls.Distinct().Count());
        Assert.Equal(events + 3, AnalyticsHost.Events.Count);
        // Play returns to LoadScene. A new loading controller is built there, and it then opens
        // GameSceneIsland.
        start.PlayBtnAction();
        EngineHost.Frame();
        Assert.Equal("LoadScene", SceneManager.GetActiveScene().name);
        LoadingScene();
        EngineHost.Run(1.3f);
        Assert.Equal("GameSceneIsland", SceneManager.GetActiveScene().name);
        NoErrors();
    }

    [Fact]
    public void TheTravelButtonsFadeOutThenLoadTheirScenes()
    {
        // The flag is saved here and restored after the toggling call. Passing its opposite checks
        // that the call really writes it.
        bool family = RpgData.IsHuntingWithFamily;
        SceneManager.LoadScene("GameSceneIsland");
        AssertTravels(a => a.TakeHome(), "HomeSceneIsland");
        AssertTravels(a => a.TakeToDesertWithFamily(!family), "GameSceneIsland");
        Assert.Equal(!family, RpgData.IsHuntingWithFamily);
        RpgData.IsHuntingWithFamily = family;
        AssertTravels(a => a.TakeToDesertFromWinter(), "GameSceneIsland");

        // Winter travel is different: with a bundle manager and a load window present, the test
        // expects the load window to be open 1.6 s after the button.
        GeneralActions actions = Canvas(out GameObject fade);
        BundleManager();
        LoadSceneUI load = LoadWindow();
        actions.TakeToWinter();
        EngineHost.Run(1.6f);
        Assert.True(load.loadWindow.activeSelf);
        NoErrors();
    }

    [Fact]
    public void TheWinterPassOpensTheLevelWindowBelowLevelTen()
    {
        var o = new Outing();
        var required = Window<LevelRequiredUIController>("LevelRequired");
        LoadSceneUI load = LoadWindow();
        // The load window is opened beforehand, so the final assertion shows that leaving the pass
        // closes it.
        load.loadWindow.SetActive(true);
        var pass = Zone<TakeToWinterTrigger>("WinterPass", Far);

        // Entering the pass at the Outing's starting level opens the level-required window.
        pass.transform.position = o.Player.transform.position;
        EngineHost.Frame();
        Assert.True(required.Root.activeSelf);

        required.Root.SetActive(false);
        // With 2000 more XP, leaving the pass keeps the required window closed and also closes the
        // load window.
        o.PlayerRpg.IncXp(2000);
        pass.transform.position = Far;
        EngineHost.Frame();
        Assert.False(required.Root.activeSelf);
        Assert.False(load.loadWindow.activeSelf);
    }

    [Fact]
    public void TheResourcesAndTheHomeSettingsFollowTheScene()
    {
        // In each scene, inGame starts active and inHome starts inactive. The home-scene run
        // therefore has to flip both objects, and the game-scene run has to leave them as they
        // are.
        foreach (string scene in new[] { "HomeSceneIsland", "GameSceneIsland" })
        {
            SceneManager.LoadScene(scene);
            var res = Inactive("Resources").AddComponent<ResourceController>();
            res.inGame = new[] { new GameObject("GameOnly") };
            res.inHome = new[] { Inactive("HomeOnly") };
            res.gameObject.SetActive(true);
            EngineHost.Frame();
            Assert.Equal(scene == "GameSceneIsland", res.inGame[0].activeSelf);
            Assert.Equal(scene == "HomeSceneIsland", res.inHome[0].activeSelf);
        }

        // A HomeLocationController is expected to load the PlayerSettings scene while
        // GameSceneIsland stays the active scene.
        new GameObject("Home").AddComponent<HomeLocationController>();
        EngineHost.Frame();
        Assert.True(SceneManager.GetSceneByName("PlayerSettings").isLoaded);
        Assert.Equal("GameSceneIsland", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void TheWaterWallsWarnOnceEverySixSecondsAndGoAtLevelFour()
    {
        var o = new Outing();
        var notice = Window<WaterWallUIController>("WaterWall");
        var manager = new GameObject("SwimGP").AddComponent<SwimGPManager>();
        var wall = Zone<SwimGPWall>("Wall", o.Player.transform.position);
        wall.transform.SetParent(manager.transform, true);
        // The wall is placed on the player, so after 1.1 s its warning is showing.
        EngineHost.Run(1.1f);
        Assert.True(notice.Root.activeSelf);

        // After the warning is hidden, the player leaves and re-enters at once. The wall must not
        // warn again within the interval the test name gives.
        notice.Root.SetActive(false);
        wall.transform.position = Far;
        EngineHost.Frame();
        wall.transform.position = o.Player.transform.position;
        EngineHost.Frame();
        Assert.False(notice.Root.activeSelf);

        // This adds the sum of the first three XpPerLevel entries plus one. For example, with
        // entries 100, 150 and 200 that is 451 XP. The test asserts it reaches level 4, at which
        // point the wall object is deactivated.
        o.PlayerRpg.IncXp(o.XpPerLevel.Take(3).Sum() + 1);
        Assert.True(o.PlayerRpg.CurrentLevel >= 4);
        Assert.False(wall.activeSelf);
        NoErrors();
    }

    [Fact]
    public void ARegionMarkerNamesTheRegionThePlayerIsIn()
    {
        var o = new Outing();
        // The label is built inactive and only activated once its RegionController is on it. Two
        // frames later, its Text must hold the marker's regionName.
        var label = Inactive("RegionLabel").AddComponent<RegionController>();
        label.gameObject.SetActive(true);
        var region = Zone<RegionMarker>("Region", o.Player.transform.position).GetComponent<RegionMarker>();
        region.regionName = "Lagoon";
        EngineHost.Frame();
        EngineHost.Frame();
        Assert.Equal("Lagoon", label.GetComponent<Text>().text);
        NoErrors();
    }

    /// <summary>
    /// Deals the prey damage equal to its MaxHealth, then holds forward until the eat window opens,
    /// for at most 180 frames. If the window never opens, the loop simply ends and the caller's
    /// assertion fails. Releasing the axis and running one more frame leaves the player standing
    /// still.
    /// </summary>
    private static void KillPreyAndWalkUp(Outing o)
    {
        o.Prey.LS.takeDamage(o.Prey.LS.MaxHealth);
        EngineHost.SetAxis("Vertical", 1f);
        for (int i = 0; i < 180 && !o.EatWindow.Root.activeSelf; i++)
        {
            EngineHost.Frame();
        }
        EngineHost.SetAxis("Vertical", 0f);
        EngineHost.Frame();
    }

    /// <summary>
    /// Checks every sign of a restart: not dead by health or by behaviour, the expected health,
    /// standing exactly on the marker, and the collider and joystick back on.
    /// </summary>
    private static void AssertRestarted(Outing o, int health)
    {
        Assert.False(o.PlayerHealth.isDead());
        Assert.Equal(health, o.PlayerHealth.CurrentHealth);
        Assert.True(o.Player.GetComponent<AnimalBehaviorTest>().IsAlive);
        Assert.Equal(o.PlayerPosMarker.transform.position, o.Player.transform.position);
        Assert.True(o.Player.GetComponent<Collider>().enabled);
        Assert.True(o.Joystick.gameObject.activeSelf);
    }

    /// <summary>
    /// Presses one travel button on a freshly built canvas. The fade must show at once. The scene
    /// must not yet be LoadScene after 1.4 s but must be by 1.6 s, with the target queued in
    /// NextScene. The target is then loaded directly, so the next call starts from there.
    /// </summary>
    private static void AssertTravels(Action<GeneralActions> press, string scene)
    {
        GeneralActions actions = Canvas(out GameObject fade);
        press(actions);
        Assert.True(fade.activeSelf);
        EngineHost.Run(1.4f);
        Assert.NotEqual("LoadScene", SceneManager.GetActiveScene().name);
        EngineHost.Run(0.2f);
        Assert.Equal("LoadScene", SceneManager.GetActiveScene().name);
        Assert.Equal(scene, CoreConfig.NextScene);
        SceneManager.LoadScene(scene);
    }

    /// <summary>
    /// The fade object is wired into UILinkSaver before CanvasController is added and the canvas is
    /// activated. GeneralActions is created afterwards as a separate object.
    /// </summary>
    private static GeneralActions Canvas(out GameObject fade)
    {
        var canvas = Inactive("Canvas");
        canvas.AddComponent<RectTransform>();
        canvas.AddComponent<UILinkSaver>().fadeInOut = fade = Inactive("FadeInOut");
        canvas.AddComponent<CanvasController>();
        canvas.SetActive(true);
        return new GameObject("GeneralActions").AddComponent<GeneralActions>();
    }

    // Built without starting the location list's download (its own job): no server answers here.
    private static void BundleManager()
    {
        var go = Inactive("Bundles");
        go.AddComponent<AssetBundleManager>().enabled = false;
        go.SetActive(true);
    }

    private static ProgressBar LoadingScene()
    {
        // The minimum load time is set to 0.5 s so the loading scene waits a known span. The bar
        // is returned so callers can check progress.
        var loading = Inactive("LoadingScene").AddComponent<LoadingSceneController>();
        loading.progressBar = new GameObject("Progress").AddComponent<ProgressBar>();
        loading.minimumLoadTime = 0.5f;
        loading.gameObject.SetActive(true);
        return loading.progressBar;
    }

    private static LoadSceneUI LoadWindow()
    {
        // The bundle name is snowscene, and all four optional parts share one inactive placeholder
        // object.
        var load = Inactive("LoadSceneUI").AddComponent<LoadSceneUI>();
        load.bundleName = "snowscene";
        load.loadWindow = Inactive("LoadWindow");
        load.downloadingPanel = load.downloadButton = load.playButton = load.failedNotice = Inactive("Parts");
        load.progressBar = new GameObject("Progress").AddComponent<ProgressBar>();
        load.gameObject.SetActive(true);
        return load;
    }

    /// <summary>
    /// Gives the controller an inactive Root child. The tests read Root.activeSelf to tell whether
    /// the window is open.
    /// </summary>
    private static T Window<T>(string name) where T : AbstractUIConroller
    {
        var window = Inactive(name).AddComponent<T>();
        window.Root = Inactive("Root");
        window.Root.transform.SetParent(window.transform, false);
        window.gameObject.SetActive(true);
        return window;
    }

    // A trigger zone (2 m box) with T on it.
    private static GameObject Zone<T>(string name, Vector3 position) where T : MonoBehaviour
    {
        var go = Inactive(name);
        go.transform.position = position;
        var box = go.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.size = new Vector3(2f, 2f, 2f);
        go.AddComponent<T>();
        go.SetActive(true);
        return go;
    }

}
