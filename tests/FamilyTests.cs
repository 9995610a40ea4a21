/*
 * Drives the cub family game through its static services (CubSystem, CubDatabase, RpgData) and
 * through small home, breeding and hunting scenes assembled in code. Helpers create each
 * GameObject inactive, fill the fields a component needs, and only then activate it, so its Awake
 * and OnEnable already see those fields. EngineHost then steps single frames or runs simulated
 * seconds, and PlayerPrefs is read to check what was saved. The care tests trace the decay, growth
 * and grace-time numbers by hand. The scene tests follow one player action through to the windows,
 * animator state and saved data it changes.
 */
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Velnotia;
using Xunit;

public class FamilyTests : GameTest
{
    // CubDatabase keeps its cubs in statics for the whole run, while its id counter lives in
    // PlayerPrefs, which each test starts afresh: the counter goes on past the cubs already held.
    public FamilyTests()
    {
        // The guard matters because Max on an empty key set throws; with cubs 0 to 3 still held,
        // the counter resumes at 4.
        if (CubDatabase.cubData.Count > 0)
        {
            CubDatabase.CubCounter = CubDatabase.cubData.Keys.Max() + 1;
        }
    }

    /// <summary>
    /// The window object and its Root both start inactive, and the component is added before
    /// activation so its setup sees Root. Root stays hidden until the controller opens it, which
    /// the tests read as Root.activeSelf.
    /// </summary>
    static T Window<T>(string name) where T : AbstractUIConroller
    {
        var go = Inactive(name);
        var window = go.AddComponent<T>();
        window.Root = Inactive(name + "_root");
        go.SetActive(true);
        return window;
    }

    /// <summary>
    /// AddCub hands nothing back, so the new cub is read as the last id GetCubIds lists; this
    /// relies on new ids being appended at the end.
    /// </summary>
    static CubData NewCub(string name)
    {
        CubSystem.AddCub(name, false);
        return CubSystem.GetCubeById(CubSystem.GetCubIds().Last());
    }

    // A minute away from the game: every timer and the growth clock moved back by that much.
    static void Backdate(CubData cub, long millis)
    {
        cub.hungerTime -= millis;
        cub.joyTime -= millis;
        cub.healTime -= millis;
        cub.lastTime -= millis;
    }

    [Fact]
    public void ACubsCareDecaysOverTimeGrowsItAndIsStored()
    {
        CubData cub = NewCub("Tiny");
        Backdate(cub, 60000);

        CubSystem.UpdateTimers();

        // Over the 60 s the levels move from their starting 0.5, 0.5 and 1 at rates that would
        // cover a full level in 480, 360 and 540 seconds, giving hunger 0.625, joy 0.333 and
        // health 0.889.
        Assert.Equal(0.5f + 60f / 480f, cub.hungerLevel, 3);
        Assert.Equal(0.5f - 60f / 360f, cub.joyLevel, 3);
        Assert.Equal(1f - 60f / 540f, cub.health, 3);
        // Average care over the minute: hunger (inverted) 0.4375, joy 0.4167, health 0.944.
        float speed = 0.3f * 0.4375f + 0.25f * (0.5f + 0.3333f) / 2f + 0.45f * (1f + 0.8889f) / 2f;
        // The weights 0.3, 0.25 and 0.45 sum to 1, so perfect care grows a cub in 18000 s. Here
        // speed ≈ 0.131 + 0.104 + 0.425 = 0.660, giving progress 60 / 18000 × 0.660 ≈ 0.0022.
        Assert.Equal(60f / 18000f * speed, cub.progress, 4);

        CubSystem.FeedCub(cub.id);
        CubSystem.PlayWithCub(cub.id);
        CubSystem.HealCub(cub.id);
        // Feeding takes 0.333 off hunger (0.625 → 0.292) and play adds 0.2 to joy (0.333 → 0.533);
        // healing ends at exactly 1, starting from 0.889.
        Assert.Equal(0.625f - 0.333f, cub.hungerLevel, 3);
        Assert.Equal(0.3333f + 0.2f, cub.joyLevel, 3);
        Assert.Equal(1f, cub.health);
        // Each care call saves at once, under keys built from a prefix plus the cub id; a timer is
        // stored as the text of its millisecond value.
        Assert.Equal(cub.hungerLevel, PlayerPrefs.GetFloat("velnotia_hunger" + cub.id));
        Assert.Equal(cub.hungerTime.ToString(), PlayerPrefs.GetString("velnotia_hunger_timer" + cub.id));
        Assert.Equal("Tiny", PlayerPrefs.GetString("velnotia_name" + cub.id));

        // Fed, played with and healed, the stats stay frozen while their timers run.
        float hunger = cub.hungerLevel;
        // The care calls moved the timers ahead of the current time, as the next test measures, so
        // this update has no elapsed time to apply.
        CubSystem.UpdateTimers();
        Assert.Equal(hunger, cub.hungerLevel);

        CubSystem.MakeCubSick(cub.id);
        // Making a cub sick zeroes its health and writes it straight away, with no timer update in
        // between.
        Assert.Equal(0f, PlayerPrefs.GetFloat("velnotia_health" + cub.id));
    }

    [Fact]
    public void CareAddsGraceTimeUpToItsCapAndLevelsStayInRange()
    {
        CubData cub = NewCub("Greedy");
        // Six rounds take hunger down from 0.5 in 0.333 steps until it stops at 0, while joy and
        // health sit at 1; the extra grace time each round adds stops growing at each timer's cap.
        for (int i = 0; i < 6; i++)
        {
            CubSystem.FeedCub(cub.id);
            CubSystem.PlayWithCub(cub.id);
            CubSystem.HealCub(cub.id);
        }
        // Now is read after the calls, so each remaining span can only fall a little short of its
        // cap. Each range is one minute wide below it: about 12 minutes for hunger, 10 for joy and
        // 7 for health.
        long now = TimelineUtils.CurrentTimeMilis();

        Assert.Equal(0f, cub.hungerLevel);
        Assert.Equal(1f, cub.joyLevel);
        Assert.Equal(1f, cub.health);
        Assert.InRange(cub.hungerTime - now, 11 * 60000L, 12 * 60000L);
        Assert.InRange(cub.joyTime - now, 9 * 60000L, 10 * 60000L);
        Assert.InRange(cub.healTime - now, 6 * 60000L, 7 * 60000L);

        // A long time away: levels stop at their bounds and a full-grown cub stays full grown.
        Backdate(cub, 3600L * 1000 * 24);
        // A day is 86,400,000 ms, far beyond the roughly 12 minutes of grace left, so hunger fills
        // while joy and health drain. The asserts show each stops at 1 or 0, and the growth the
        // day adds to 0.99 stops at 1.
        cub.progress = 0.99f;
        CubSystem.UpdateTimers();
        Assert.Equal(1f, cub.hungerLevel);
        Assert.Equal(0f, cub.joyLevel);
        Assert.Equal(0f, cub.health);
        Assert.Equal(1f, cub.progress);
    }

    [Fact]
    public void PausingOrQuittingTheGameSavesTheCubs()
    {
        // CubDatabase made its saver when it first loaded; the world was cleared since, so the scene
        // gets it back the way CubDatabase builds it.
        CubDatabase.Init();
        new GameObject("CubDbSaver").AddComponent<CubDbSaver>();
        CubData cub = NewCub("Sleepy");
        Backdate(cub, 60000);
        CubSystem.UpdateTimers();
        // UpdateTimers changes only the cub in memory, so the saved hunger, or the 0.5 fallback,
        // still differs from it.
        Assert.NotEqual(cub.hungerLevel, PlayerPrefs.GetFloat("velnotia_hunger" + cub.id, 0.5f));

        // Pausing has to save through the saver, since after Reset only PlayerPrefs still hold the
        // new hunger and the id list.
        EngineHost.SetPaused(true);
        EngineHost.Reset();
        Assert.Equal(cub.hungerLevel, PlayerPrefs.GetFloat("velnotia_hunger" + cub.id));
        // The stored id list ends every id with a semicolon, so the cub's id followed by ';' must
        // appear in it.
        Assert.Contains(cub.id + ";", PlayerPrefs.GetString("velnotia_cub_ids"));

        // Reset removed the first saver, so a new one is added. The rename comes after the last
        // save, so only the quit path can have written it.
        new GameObject("CubDbSaver").AddComponent<CubDbSaver>();
        cub.cubName = "Renamed";
        EngineHost.Quit();
        EngineHost.Reset();
        Assert.Equal("Renamed", PlayerPrefs.GetString("velnotia_name" + cub.id));
        NoErrors();
    }

    // ----- The home scene: the cubs' manager with its destinations, the creator and the cub prefab.

    CubesManager manager;
    CubesCreator creator;
    /// <summary>
    /// Two Reachable walk points, a Feed point and an Unreachable one, all under the manager; the
    /// walking test measures the cub's path against all four.
    /// </summary>
    Destination walkA, walkB, feedPoint, locked;

    static GameObject Child(GameObject parent, string name, Vector3 local)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        go.transform.localPosition = local;
        return go;
    }

    /// <summary>
    /// Names the destination after its type and places it at a local position under the given
    /// object.
    /// </summary>
    Destination Dest(GameObject parent, Destination.Type type, Vector3 position)
    {
        var d = Child(parent, type.ToString(), position).AddComponent<Destination>();
        d.type = type;
        return d;
    }

    // A prefab lives under an inactive holder: it never wakes, its clones do.
    static GameObject Prefab(string name)
    {
        return Child(Inactive("assets"), name, Vector3.zero);
    }

    /// <summary>
    /// The manager and creator are activated only after their fields are filled, manager first;
    /// spawn becomes the creator's only spawn point. The frame at the end lets their Start methods
    /// run before the test goes on.
    /// </summary>
    void BuildHome(Vector3 spawn)
    {
        var managerGo = Inactive("Cubs");
        manager = managerGo.AddComponent<CubesManager>();
        walkA = Dest(managerGo, Destination.Type.Reachable, new Vector3(20f, 0f, 20f));
        walkB = Dest(managerGo, Destination.Type.Reachable, new Vector3(30f, 0f, 20f));
        feedPoint = Dest(managerGo, Destination.Type.Feed, new Vector3(0f, 0f, 40f));
        locked = Dest(managerGo, Destination.Type.Unreachable, new Vector3(-20f, 0f, 20f));

        var cub = Prefab("Cub");
        // The box centre sits 0.5 up, so the default unit box spans the body from the ground. At a
        // newborn's 0.4 scale its middle is 0.2 high, the height the view cameras are placed at.
        cub.AddComponent<BoxCollider>().center = new Vector3(0f, 0.5f, 0f);
        cub.AddComponent<Animator>();
        var controller = cub.AddComponent<CubController>();
        controller.nameLable = Child(cub, "Name", Vector3.up);
        controller.nameLable.AddComponent<TextMesh>();
        // The neck point is what the carry test finds sitting on the player's MouthParent while
        // the cub is held.
        controller.GrabPossition = Child(cub, "Neck", new Vector3(0f, 0.6f, 0.4f)).transform;
        var trigger = Child(cub, "GrabTrigger", Vector3.zero);
        trigger.layer = 2; // Ignore Raycast: touches reach the cub's body
        var sphere = trigger.AddComponent<SphereCollider>();
        sphere.isTrigger = true;
        // A 1.5 radius reaches the player standing 1 m from the cub in the carry test.
        sphere.radius = 1.5f;
        trigger.AddComponent<GrabCubTrigger>();

        var creatorGo = Inactive("CubesCreator");
        creator = creatorGo.AddComponent<CubesCreator>();
        creator.CubPrefab = cub;
        creator.SpawnPoints = new[] { Child(creatorGo, "Spawn", spawn).transform };

        managerGo.SetActive(true);
        creatorGo.SetActive(true);
        new GameObject("MasterData").AddComponent<MasterDataController>();
        EngineHost.Frame();
    }

    CubController CurrentCub
    {
        // Maps CubSystem's current id to its spawned clone; this only works once BuildHome has
        // made the creator.
        get { return creator.GetCub(CubSystem.CurrentCubId).GetComponent<CubController>(); }
    }

    static int State(CubController cub)
    {
        // Reads the Animator's integer State parameter; the tests compare it with the raw values
        // each action leaves.
        return cub.GetComponent<Animator>().GetInteger("State");
    }

    [Fact]
    public void MeetingTheMateFindsItOnce()
    {
        var outing = new Outing();
        // FindMate starts false, so this meeting counts as the first.
        RpgData.FindMate = false;
        var love = Window<MakeLoveUIController>("MakeLoveWindow");
        var mateGo = Inactive("Mate");
        mateGo.transform.position = new Vector3(10f, 0f, 0f);
        var zone = mateGo.AddComponent<SphereCollider>();
        zone.isTrigger = true;
        // The zone is a sphere of radius 2 centred at x = 10; a player at x = 9 is 1 m inside it,
        // so one frame sets off the meeting.
        zone.radius = 2f;
        var mate = mateGo.AddComponent<MakeLoveController>();
        mate.PreviewCamera = Child(mateGo, "PreviewCamera", Vector3.zero);
        mate.PreviewCamera.SetActive(false);
        mate.LoveParticleSystem = Child(mateGo, "Hearts", Vector3.zero).AddComponent<ParticleSystem>();
        mate.LoveParticleSystem.gameObject.SetActive(false);
        mateGo.SetActive(true);

        outing.Player.transform.position = new Vector3(9f, 0f, 0f);
        EngineHost.Frame();

        // During the meeting the preview camera replaces the follow camera and the love window
        // opens.
        Assert.True(mate.IsMakingLove);
        Assert.True(mate.PreviewCamera.activeSelf);
        Assert.False(outing.Game.SmoothFollowCamera.gameObject.activeSelf);
        Assert.True(love.Root.activeSelf);
        Assert.False(RpgData.FindMate);
        // FindMate turns true only after 2.6 s, and the whole scene is over by 5.2 s, which brings
        // the follow camera back.
        EngineHost.Run(2.6f);
        Assert.True(RpgData.FindMate);
        EngineHost.Run(2.6f);
        Assert.False(mate.IsMakingLove);
        Assert.False(love.Root.activeSelf);
        Assert.True(outing.Game.SmoothFollowCamera.gameObject.activeSelf);

        // Leaving to x = -10 and stepping back in does not start a second meeting once FindMate is
        // true.
        outing.Player.transform.position = new Vector3(-10f, 0f, 0f);
        EngineHost.Frame();
        outing.Player.transform.position = new Vector3(9f, 0f, 0f);
        EngineHost.Frame();
        Assert.False(mate.IsMakingLove);
        Assert.False(love.Root.activeSelf);
        NoErrors();
    }

    BuyCubParentController buy;
    MakeLoveUIController loveWindow;
    OutOfMoneyUIController outOfMoney;
    ChildrenCountUIController childrenCount;
    FindMateFirstUIController findMateFirst;
    FamilyBarUIController familyBar;

    /// <summary>
    /// Every breeding window comes from Window, so each Root starts hidden. The buy window's name
    /// and price texts are attached after it is already active.
    /// </summary>
    void BuildBreeding()
    {
        familyBar = Window<FamilyBarUIController>("FamilyBar");
        buy = Window<BuyCubParentController>("BuyCub");
        buy.CubName = new GameObject("CubName").AddComponent<Text>();
        buy.Price = new GameObject("Price").AddComponent<Text>();
        loveWindow = Window<MakeLoveUIController>("MakeLoveWindow");
        outOfMoney = Window<OutOfMoneyUIController>("OutOfMoney");
        childrenCount = Window<ChildrenCountUIController>("ChildrenCount");
        findMateFirst = Window<FindMateFirstUIController>("FindMateFirst");
    }

    [Fact]
    public void BreedingBuysANamedCubThatIsBornAtHome()
    {
        new Outing();
        BuildHome(new Vector3(0f, 0f, 30f));
        BuildBreeding();
        RpgData.FindMate = true;
        RpgData.TotalCubsRised = 0;
        // The price is read before buying so the coin drop can be checked, and coins are topped up
        // only when short. FindMate set true and no cubs raised get past the other refusals.
        int price = RpgData.PriceForCub;
        if (RpgData.CoinsAmount < price)
        {
            RpgData.AddCoins(price);
        }
        int coins = RpgData.CoinsAmount;
        int cubs = CubSystem.GetCubIds().Length;

        familyBar.OnBreedBtnAction();
        Assert.True(buy.Root.activeSelf);
        // The breed button opens the buy window with the price as its text.
        Assert.Equal(price.ToString(), buy.Price.text);

        buy.CubName.text = "Lucky";
        buy.OnGirlPressed();
        buy.BuyBtnAction();
        Assert.Equal(coins - price, RpgData.CoinsAmount);
        Assert.False(buy.Root.activeSelf);
        Assert.True(loveWindow.Root.activeSelf);
        // 5.2 s matches the mate scene, where the love window had closed by then; the cub is born
        // at home during this run.
        EngineHost.Run(5.2f);

        Assert.Equal(cubs + 1, CubSystem.GetCubIds().Length);
        CubData cub = CubSystem.GetCubeById(CubSystem.GetCubIds().Last());
        Assert.Equal("Lucky", cub.cubName);
        // Pressing the girl button before buying is what gives isBoy false.
        Assert.False(cub.isBoy);
        Assert.Equal(1, RpgData.TotalCubsRised);
        GameObject born = creator.GetCub(cub.id);
        Assert.Equal("Lucky", born.GetComponentInChildren<TextMesh>().text);
        // The newborn clone is at 0.4 scale and becomes the manager's current cub.
        Assert.Equal(0.4f, born.transform.localScale.x, 3);
        Assert.Same(born.GetComponent<CubController>(), manager.CurrentCub);
        NoErrors();
    }

    [Fact]
    public void BreedingIsRefusedWithoutAMateMoneyOrLevel()
    {
        new Outing();
        BuildHome(new Vector3(0f, 0f, 30f));
        BuildBreeding();
        // Each refusal is tried in turn with one setting changed, and the buy window must be shut
        // or open as that check demands.
        int cubs = CubSystem.GetCubIds().Length;

        RpgData.FindMate = false;
        familyBar.OnBreedBtnAction();
        Assert.True(findMateFirst.Root.activeSelf);
        Assert.False(buy.Root.activeSelf);

        // One cub raised below level 7: no more children yet.
        RpgData.FindMate = true;
        RpgData.TotalCubsRised = 1;
        familyBar.OnBreedBtnAction();
        Assert.True(childrenCount.Root.activeSelf);
        Assert.False(buy.Root.activeSelf);

        RpgData.TotalCubsRised = 0;
        familyBar.OnBreedBtnAction();
        // An empty name keeps the buy window open and buys nothing.
        buy.CubName.text = "";
        buy.BuyBtnAction();
        Assert.True(buy.Root.activeSelf);

        // Reducing by coins − (price − 1) leaves exactly one coin short: with 500 coins and a
        // price of 300, 201 are taken and 299 remain.
        RpgData.ReduceCoins(RpgData.CoinsAmount - (RpgData.PriceForCub - 1));
        buy.CubName.text = "Poor";
        buy.BuyBtnAction();
        Assert.True(outOfMoney.Root.activeSelf);
        Assert.Equal(RpgData.PriceForCub - 1, RpgData.CoinsAmount);
        // Running for the 5.2 s a purchase takes shows that no cub was added and the love window
        // never opened.
        EngineHost.Run(5.2f);
        Assert.Equal(cubs, CubSystem.GetCubIds().Length);
        Assert.False(loveWindow.Root.activeSelf);
        NoErrors();
    }

    // ----- At home: the cub's details and interaction windows, the canvas, the feed and play views.

    CubDetailsUIController details;
    CubInteractionUIController interaction;
    GameObject hud;

    /// <summary>
    /// The canvas lists the HUD as hidden during a preview; feeding and playing hide it, and
    /// closing the interaction shows it again. The interaction window gets the info, food and
    /// progress parts and the back button that the feed and play tests toggle.
    /// </summary>
    void BuildCubWindows()
    {
        var canvasGo = Inactive("Canvas");
        canvasGo.AddComponent<RectTransform>();
        hud = Child(canvasGo, "Hud", Vector3.zero);
        canvasGo.AddComponent<UILinkSaver>().notInPreview = new[] { hud };
        canvasGo.AddComponent<CanvasController>();
        canvasGo.SetActive(true);

        details = Window<CubDetailsUIController>("CubDetails");
        details.ReleaseBtn = Child(details.Root, "Release", Vector3.zero).AddComponent<Button>();
        interaction = Window<CubInteractionUIController>("CubInteraction");
        interaction.GeneralInfo = Child(interaction.Root, "Info", Vector3.zero);
        interaction.Food = Child(interaction.Root, "Food", Vector3.zero);
        interaction.ProgressBarRoot = Child(interaction.Root, "Progress", Vector3.zero);
        interaction.ProgressBar = interaction.ProgressBarRoot.AddComponent<ProgressBar>();
        interaction.BackButton = Child(interaction.Root, "Back", Vector3.zero).AddComponent<Button>();
    }

    // A view camera looking along +z at the feed point from 5 m away, at a newborn cub's middle height.
    static T ViewCamera<T>(string name) where T : FlyingCamera
    {
        var go = Inactive(name);
        // The MainCamera tag makes Camera.main return this camera once it is active.
        go.tag = "MainCamera";
        go.AddComponent<Camera>();
        var view = go.AddComponent<T>();
        // start and finish are one transform, moved out to (0, 0.2, 35), so any flight the
        // controller makes begins and ends at that one point.
        view.start = view.finish = Child(go, "Point", Vector3.zero).transform;
        view.finish.SetParent(null);
        view.finish.position = new Vector3(0f, 0.2f, 35f);
        return view;
    }

    [Fact]
    public void DraggingMeatOntoTheCubFeedsIt()
    {
        var outing = new Outing();
        BuildHome(new Vector3(0f, 0f, 30f));
        BuildCubWindows();
        CubData cub = NewCub("Hungry");
        // A touch at (400, 300) is then the middle of the 800 × 600 screen, where the camera sees
        // the cub at the feed point; (20, 20) lies near a corner, beside the cub.
        EngineHost.SetScreen(800, 600, 160f);

        var feedGo = Inactive("Feed");
        var feed = feedGo.AddComponent<FeedController>();
        feed.positionOfHam = Child(feedGo, "HamPoint", Vector3.zero).transform;
        feed.RootMeat = Child(feedGo, "Meat", Vector3.zero);
        feed.counter = Child(feedGo, "Counter", Vector3.zero).AddComponent<Text>();
        var ham = Prefab("Ham");
        ham.AddComponent<HamController>().timeToComeBack = 0.5f;
        feed.HamInstnce = ham;
        feedGo.SetActive(true);
        var view = ViewCamera<FeedCameraController>("FeedCamera");
        view.particles = Prefab("Crumbs");

        // The feed button moves the current cub to the feed point, opens the food view, hides the
        // HUD and puts the cub into interaction.
        details.FeedBtnAction();
        Assert.True(interaction.Food.activeSelf);
        Assert.False(hud.activeSelf);
        Assert.True(CurrentCub.InteractWithCub);
        Assert.Equal(feedPoint.transform.position, CurrentCub.transform.position);

        outing.Game.SmoothFollowCamera.gameObject.SetActive(false);
        view.gameObject.SetActive(true);
        // Three seconds give the feed view time to set out a piece of meat under positionOfHam.
        // The stock is raised to at least two so one piece can be eaten with stock still left.
        EngineHost.Run(3f);
        if (RpgData.MeatCount < 2)
        {
            RpgData.AddMeat(2);
        }
        int meat = RpgData.MeatCount;
        HamController piece = feed.positionOfHam.GetComponentInChildren<HamController>();

        // Let go beside the cub: the meat slides back, nothing is eaten.
        EngineHost.SetTouches(new Touch { position = new Vector2(20f, 20f) });
        // Each touch is set and a frame stepped before OnDrag, so the drag reads the new touch
        // position.
        EngineHost.Frame();
        piece.OnDrag();
        piece.OnUp();
        Assert.Equal(meat, RpgData.MeatCount);

        EngineHost.SetTouches(new Touch { position = new Vector2(400f, 300f) });
        EngineHost.Frame();
        piece.OnDrag();
        piece.OnUp();
        EngineHost.Frame();

        // One meat is used and hunger drops by 0.333 from 0.5. The eaten piece is destroyed,
        // compared through Unity's == null, and a fresh one waits at positionOfHam.
        Assert.Equal(meat - 1, RpgData.MeatCount);
        Assert.Equal(0.5f - 0.333f, cub.hungerLevel, 3);
        Assert.True(piece == null);
        Assert.NotNull(feed.positionOfHam.GetComponentInChildren<HamController>());
        Assert.Equal(6, State(CurrentCub));

        // The stock runs out while a piece is still out: letting it go on the cub feeds nothing.
        RpgData.ReduceMeat(RpgData.MeatCount);
        // The stock drops to zero while the new piece is still out, and dropping it on the cub
        // leaves hunger where it was.
        piece = feed.positionOfHam.GetComponentInChildren<HamController>();
        EngineHost.Frame();
        piece.OnDrag();
        piece.OnUp();
        Assert.Equal(0.5f - 0.333f, cub.hungerLevel, 3);

        // Closing restores the HUD and the details window and frees the cub from interaction.
        interaction.Close();
        Assert.True(hud.activeSelf);
        Assert.True(details.Root.activeSelf);
        Assert.False(CurrentCub.InteractWithCub);
        NoErrors();
    }

    [Fact]
    public void HoldingTheCubFillsItsHappinessAndRecordsThePlay()
    {
        var outing = new Outing();
        BuildHome(new Vector3(0f, 0f, 30f));
        BuildCubWindows();
        CubData cub = NewCub("Playful");
        new GameObject("Joy").AddComponent<JoyController>();
        var view = ViewCamera<HappinessInteractionCameraController>("PlayCamera");
        view.particles = Child(view.gameObject, "Sparkles", Vector3.zero);
        view.particles.SetActive(false);
        // Joy is read before playing so the 0.2 gain can be measured.
        float joy = cub.joyLevel;

        details.PlayBtnAction();
        Assert.True(interaction.ProgressBarRoot.activeSelf);
        Assert.False(interaction.Food.activeSelf);
        Assert.False(hud.activeSelf);
        outing.Game.SmoothFollowCamera.gameObject.SetActive(false);
        view.gameObject.SetActive(true);

        // A touch held at the screen centre lands on the cub. After one second the animator shows
        // 7, Back is locked and joy is unchanged.
        EngineHost.SetTouches(new Touch { position = new Vector2(400f, 300f) });
        EngineHost.Run(1f);
        Assert.Equal(7, State(CurrentCub));
        Assert.False(interaction.BackButton.interactable);
        Assert.Equal(joy, cub.joyLevel);
        EngineHost.Run(1.3f);
        // Holding for 2.3 s in all and then lifting the touch ends the play. A second later joy is
        // up by 0.2, the sparkles show, Back works again and the state is 5.
        EngineHost.SetTouches();
        EngineHost.Run(1f);

        Assert.Equal(joy + 0.2f, cub.joyLevel, 3);
        Assert.True(view.particles.activeSelf);
        Assert.True(interaction.BackButton.interactable);
        Assert.Equal(5, State(CurrentCub));
        NoErrors();
    }

    [Fact]
    public void TheDetailsWindowHealsAndReleasesTheSelectedCub()
    {
        new Outing();
        BuildHome(new Vector3(0f, 0f, 30f));
        BuildCubWindows();
        // Two cubs are made; the newer one is current, and making it sick sets its health to 0.
        CubData first = NewCub("Stays");
        CubData cub = NewCub("Leaves");
        CubSystem.MakeCubSick(cub.id);
        int released = RpgData.TotalCubsReleased;
        GameObject leaving = creator.GetCub(cub.id);
        Assert.Equal(cub.id, manager.CurrentCubId);

        // The details show the selected cub's levels from their first open.
        var view = Child(details.Root, "CurrentCub", Vector3.zero).AddComponent<CurrentCubView>();
        view.cubName = view.gameObject.AddComponent<Text>();
        System.Func<string, ProgressBar> bar = n => Child(view.gameObject, n, Vector3.zero).AddComponent<ProgressBar>();
        (view.hunger, view.joy, view.health, view.growth) = (bar("Hunger"), bar("Joy"), bar("Health"), bar("Growth"));
        details.Open();
        EngineHost.Frame();
        // The health bar shows its value as the x scale of its image, 0 for the sick cub, and the
        // name comes from the selected cub.
        Assert.Equal((cub.health, "Leaves"), (view.health.Image.rectTransform.localScale.x, view.cubName.text));

        details.HealBtnAction();
        // Healing from 0 reaches 0.3 rather than full health.
        Assert.Equal(0.3f, cub.health, 3);

        details.ReleaseBtnAction();
        // The frame lets the destroy take effect before the clone is compared with null; the
        // current id has by then moved off the released cub.
        EngineHost.Frame();
        Assert.DoesNotContain(cub.id, CubSystem.GetCubIds());
        Assert.Equal(released + 1, RpgData.TotalCubsReleased);
        Assert.True(leaving == null);
        Assert.NotEqual(cub.id, manager.CurrentCubId);
        Assert.False(details.Root.activeSelf);
        NoErrors();
    }

    [Fact]
    public void CubsWalkBetweenReachableDestinationsOnly()
    {
        new Outing();
        BuildHome(new Vector3(25f, 0f, 10f));
        // The cub spawns at (25, 0, 10), about 11 m from each walk point, 39 m from the feed point
        // and 46 m from the unreachable one.
        CubController cub = creator.GetCub(NewCub("Walker").id).GetComponent<CubController>();
        bool reached = false;
        // Over 1800 frames the cub must come within 0.6 of a walk point at least once. It must
        // never get nearer than 30 m to the unreachable point or 15 m to the feed point.
        for (int i = 0; i < 60 * 30; i++)
        {
            EngineHost.Frame();
            Vector3 p = cub.transform.position;
            reached |= Vector3.Distance(p, walkA.transform.position) < 0.6f || Vector3.Distance(p, walkB.transform.position) < 0.6f;
            Assert.True(Vector3.Distance(p, locked.transform.position) > 30f);
            Assert.True(Vector3.Distance(p, feedPoint.transform.position) > 15f);
        }
        Assert.True(reached);
        NoErrors();
    }

    [Fact]
    public void ThePlayerCarriesACubInItsMouth()
    {
        var outing = new Outing();
        BuildHome(new Vector3(-5f, 0f, 0f));
        // With the destinations cleared the cub has nowhere to walk, so it stays 1 m from where
        // the player will stand.
        manager.Destinations.Clear();
        CubController cub = creator.GetCub(NewCub("Carried").id).GetComponent<CubController>();

        outing.Player.transform.position = new Vector3(-4f, 0f, 0f);
        EngineHost.Frame();
        // With the player 1 m away, inside the 1.5 m grab sphere, the player targets the cub and
        // the eat window offers Grab.
        Assert.Same(cub, outing.Player.GrabTheVictimGO);
        Assert.True(outing.EatWindow.Root.activeSelf);
        Assert.True(outing.EatWindow.GrabButton.gameObject.activeSelf);

        EngineHost.Frame();
        outing.EatWindow.Grab();
        // 0.7 s lets the grab finish, leaving the cub parented to the mouth.
        EngineHost.Run(0.7f);
        Assert.True(outing.Player.IsGrabbing);
        Assert.True(cub.IsGrabInMouse);
        Assert.Same(outing.Player.MouthParent, cub.transform.parent);
        outing.Player.transform.position = new Vector3(10f, 0f, 10f);
        EngineHost.Run(1f);
        // After the player moves, the cub's neck point, not its origin, sits exactly on the mouth.
        Assert.Equal(outing.Player.MouthParent.position, cub.GrabPossition.position);

        outing.EatWindow.Grab();
        EngineHost.Run(0.7f);
        // A second Grab drops the cub: it is unparented, back on the ground at y = 0 and within 2
        // m of where the player stands.
        Assert.False(cub.IsGrabInMouse);
        Assert.Null(cub.transform.parent);
        Assert.Equal(0f, cub.transform.position.y, 3);
        Assert.InRange(Vector3.Distance(cub.transform.position, new Vector3(10f, 0f, 10f)), 0f, 2f);
        NoErrors();
    }

    [Fact]
    public void HuntingWithTheFamilyTheCubsFollowThePlayer()
    {
        var outing = new Outing();
        RpgData.FindMate = true;
        NewCub("Follower");
        // The pet prefab gets every component a hunting pet is built from, plus a name label.
        var pet = Prefab("Pet");
        pet.AddComponent<Velnotia.SimEngine.Stats>();
        pet.AddComponent<Velnotia.SimEngine.LiveSystem>();
        pet.AddComponent<AnimalBehaviorTest>();
        pet.AddComponent<Velnotia.SimEngine.AnimalMotor>();
        pet.AddComponent<Animator>();
        pet.AddComponent<CharacterController>();
        pet.AddComponent<CubIdHolder>();
        pet.AddComponent<PetAi>();
        Child(pet, "Name", Vector3.up).AddComponent<TextMesh>();

        // The first pass, with family off, must spawn no pets, so the second pass counts only its
        // own: one per stored cub. FindObjectsOfType skips inactive objects, so the prefab under
        // its inactive holder is never counted.
        foreach (bool withFamily in new[] { false, true })
        {
            RpgData.IsHuntingWithFamily = withFamily;
            var creatorGo = Inactive("CubesCreator");
            var pets = creatorGo.AddComponent<CubesCreator>();
            pets.IsHuntingScene = true;
            pets.CubPrefab = pet;
            pets.SpawnPoints = new[] { Child(creatorGo, "Spawn", new Vector3(0f, 0f, -40f)).transform };
            creatorGo.SetActive(true);
            EngineHost.Frame();
            Assert.Equal(withFamily ? CubSystem.GetCubIds().Length : 0, UnityEngine.Object.FindObjectsOfType<PetAi>().Length);
        }

        PetAi follower = UnityEngine.Object.FindObjectsOfType<PetAi>().Last();
        // The last pet found carries the cub's name on its label.
        Assert.Equal("Follower", follower.GetComponentInChildren<TextMesh>().text);
        float start = Vector3.Distance(follower.transform.position, outing.Player.transform.position);
        EngineHost.Run(5f);
        // Spawned at z = −40, the follower must close the distance to the player by more than 10 m
        // within 5 s.
        Assert.True(Vector3.Distance(follower.transform.position, outing.Player.transform.position) < start - 10f);
        NoErrors();
    }
}
