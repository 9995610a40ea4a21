/*
 * Assembles a playable island scene in code so the example driver can run one outing without a
 * scene file. Global configs are initialised first. Each group of objects is then created under an
 * inactive root, its references are assigned, and only then is it switched on, so every component
 * already finds its fields set when it wakes. Program builds one instance, then drives and reads
 * the outing through the public fields and the two accessors. SpawnPrey can be called again later,
 * but it uses BloodPrefab and PreyIcon, so it needs the constructor to have created them first.
 */
using CnControls;
using MalbersAnimations;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Velnotia;
using Velnotia.SimEngine;

/// <summary>
/// The objects of one outing on the island as its scene holds them: the ground, the game controller
/// with its camera, GeneralActions and the joystick, the HUD controllers the player updates, the
/// player's start marker, the player animal and one prey animal. Each object is built inactive, its
/// fields wired, then activated in scene order; the constructor runs the frames for Awake/Start.
/// </summary>
public class Outing
{
    /// <summary>
    /// Stored in the player's ObjectId by BuildPlayer.
    /// </summary>
    public const string PlayerId = "player";
    /// <summary>
    /// Used three ways: as the prey object's name, as the icon name prefix (giving "boar_icon") and
    /// as the QuestItem name.
    /// </summary>
    public const string PreyName = "boar";

    /// <summary>
    /// Handed to the player's RpgSystem as its per-level thresholds; readonly fixes only the array
    /// reference, so its five entries can still be changed.
    /// </summary>
    public readonly int[] XpPerLevel = { 30, 60, 100, 150, 200 };

    public GameObject Ground;
    public GameController Game;
    public Camera Camera;
    public GeneralActions Actions;
    public SimpleJoystick Joystick;

    /// <summary>
    /// Program treats EatWindow.Root.activeSelf as whether the eat window is open, and drives
    /// eating through EatButton.
    /// </summary>
    public PlayerBarUIController PlayerBar;
    public TotalProgressBarUIController XpBar;
    public EnemyHealthUIController EnemyHealth;
    public BloodHudUIController BloodHud;
    public EatUIController EatWindow;
    public EatButtonController EatButton;

    public PlayerPosMarker PlayerPosMarker;
    public RpgPlayerController Player;
    public MobAi Prey;

    /// <summary>
    /// An empty object used as the prefab that each prey's BloodSpawner instantiates; it must exist
    /// before SpawnPrey runs.
    /// </summary>
    public GameObject BloodPrefab;
    public Sprite PreyIcon;

    /// <summary>
    /// Order matters: configs, ground, game controller, HUD, position marker, player, blood prefab
    /// and icon, prey, then two engine frames before Program reads the starting values.
    /// </summary>
    public Outing()
    {
        // What GlobalConfiurator does in the first scene.
        AudioConfig.Init();
        GlobalAudioManager.Init();
        PrefabManager.Init();
        BadgeConfig.Init();
        Velnotia.Config.CameraConfig.Init();
        Velnotia.Config.GameConfig.Init();
        PlayerConfig.Init();
        SkinsConfig.Init();

        Ground = new GameObject("Terrain");
        var groundBox = Ground.AddComponent<BoxCollider>();
        groundBox.size = new Vector3(400f, 1f, 400f);
        // The box is 1 unit tall and centred at y = -0.5, so its top face lies at y = 0, where the
        // player and prey colliders rest.
        Ground.transform.position = new Vector3(0f, -0.5f, 0f);

        BuildGameController();
        BuildHud();

        PlayerPosMarker = new GameObject("PlayerPosMarker").AddComponent<PlayerPosMarker>();

        BuildPlayer();

        BloodPrefab = new GameObject("Blood");
        // A 1x1 texture with a rect covering its single pixel and the pivot at the bottom-left
        // corner; it serves as the prey's map icon.
        PreyIcon = Sprite.Create(new Texture2D(1, 1), new Rect(0f, 0f, 1f, 1f), Vector2.zero);
        PreyIcon.name = PreyName + "_icon";

        // The player stands at the origin, so the gap between the colliders is 2.5 - 0.5 (capsule
        // radius) - 0.7 (half the prey's 1.4 depth) = 1.3 units.
        Prey = SpawnPrey(new Vector3(0f, 0f, 2.5f));

        EngineHost.Frame();
        EngineHost.Frame();
    }

    /// <summary>
    /// Both accessors read through Player, so they are valid only after BuildPlayer has run.
    /// </summary>
    public LiveSystem PlayerHealth
    {
        get { return Player.LS; }
    }

    public RpgSystem PlayerRpg
    {
        get { return Player.RPGSYS; }
    }

    /// <summary>
    /// The camera and its SmoothFollow are made first so their references can be put into
    /// GameController and GeneralActions before either wakes; the camera starts 5 up and 10 behind
    /// the origin.
    /// </summary>
    private void BuildGameController()
    {
        var cameraGo = Inactive("Main Camera");
        Camera = cameraGo.AddComponent<Camera>();
        var follow = cameraGo.AddComponent<SmoothFollow>();
        cameraGo.transform.position = new Vector3(0f, 5f, -10f);

        var controllerGo = Inactive("GameController");
        Game = controllerGo.AddComponent<GameController>();
        Game.PlayerCamera = Camera;
        Game.SmoothFollowCamera = follow;

        var actionsGo = Inactive("GeneralActions");
        Actions = actionsGo.AddComponent<GeneralActions>();
        Actions.MainCamera = Camera;

        var joystickGo = Inactive("Joystick");
        Joystick = joystickGo.AddComponent<SimpleJoystick>();

        // Activation order differs from creation order: the controller is switched on before the
        // camera it references.
        controllerGo.SetActive(true);
        cameraGo.SetActive(true);
        actionsGo.SetActive(true);
        joystickGo.SetActive(true);
    }

    /// <summary>
    /// Each controller gets a Root child and named children below it; the bool passed to Child sets
    /// each child's own active flag.
    /// </summary>
    private void BuildHud()
    {
        var playerBarGo = Inactive("PlayerBar");
        PlayerBar = playerBarGo.AddComponent<PlayerBarUIController>();
        PlayerBar.Root = Child(playerBarGo, "Root", true);
        PlayerBar.playerLevelLabel = Child(PlayerBar.Root, "Level", true).AddComponent<Text>();
        PlayerBar.playerHpLabel = Child(PlayerBar.Root, "HpLabel", true).AddComponent<Text>();
        PlayerBar.playerHpBar = Child(PlayerBar.Root, "HpBar", true).AddComponent<ProgressBar>();
        PlayerBar.playerManaLabel = Child(PlayerBar.Root, "ManaLabel", true).AddComponent<Text>();
        PlayerBar.playerManaBar = Child(PlayerBar.Root, "ManaBar", true).AddComponent<ProgressBar>();
        // Paw and OuterGlow start inactive; the level and bar children start active.
        PlayerBar.Paw = Child(PlayerBar.Root, "Paw", false);
        PlayerBar.OuterGlow = Child(PlayerBar.Root, "OuterGlow", false);

        var xpBarGo = Inactive("TotalProgressBar");
        XpBar = xpBarGo.AddComponent<TotalProgressBarUIController>();
        XpBar.Root = Child(xpBarGo, "Root", true);
        XpBar.playerXpBar = Child(XpBar.Root, "XpBar", true).AddComponent<ProgressBar>();
        XpBar.playerPerCentXp = Child(XpBar.Root, "XpPercent", false).AddComponent<Text>();

        var enemyGo = Inactive("EnemyHealth");
        EnemyHealth = enemyGo.AddComponent<EnemyHealthUIController>();
        // The enemy-health, blood and eat-window roots start inactive, so those panels begin
        // hidden while their controllers stay enabled.
        EnemyHealth.Root = Child(enemyGo, "Root", false);
        EnemyHealth.enemyHpBar = Child(EnemyHealth.Root, "HpBar", true).AddComponent<ProgressBar>();
        EnemyHealth.EnemyIconImage = Child(EnemyHealth.Root, "Icon", true).AddComponent<Image>();

        var bloodGo = Inactive("BloodHud");
        BloodHud = bloodGo.AddComponent<BloodHudUIController>();
        BloodHud.Root = Child(bloodGo, "Root", false);
        BloodHud.BloodImage = Child(BloodHud.Root, "Blood", true).AddComponent<Image>();

        var eatGo = Inactive("EatWindow");
        EatWindow = eatGo.AddComponent<EatUIController>();
        EatWindow.Root = Child(eatGo, "Root", false);
        EatWindow.EatGroup = Child(EatWindow.Root, "EatGroup", true);
        var grabGo = Child(EatWindow.Root, "GrabButton", true);
        grabGo.AddComponent<Image>();
        EatWindow.GrabButton = grabGo.AddComponent<SpriteChanger>();
        // EatButton sits inside EatGroup under the inactive Root, so although its own flag is true
        // it is not active in the hierarchy until Root is.
        var eatButtonGo = Child(EatWindow.EatGroup, "EatButton", true);
        EatButton = eatButtonGo.AddComponent<EatButtonController>();
        EatButton.ProgressBar = Child(eatButtonGo, "Progress", true).AddComponent<ProgressBar>();

        // Only the top objects are switched on here; the children follow their own flags and those
        // of their parents.
        playerBarGo.SetActive(true);
        xpBarGo.SetActive(true);
        enemyGo.SetActive(true);
        bloodGo.SetActive(true);
        eatGo.SetActive(true);
    }

    private void BuildPlayer()
    {
        var go = Inactive("Player");
        go.tag = "Player";

        go.AddComponent<ObjectId>().Id = PlayerId;
        var rpg = go.AddComponent<RpgSystem>();
        rpg.xpPerLevel = XpPerLevel;
        rpg.isLevelsEndless = true;
        go.AddComponent<Stats>();
        go.AddComponent<PlayerLiveSystem>();
        // AddComponent of AnimalBehaviorTest also adds an Animator and an AnimalMotor, as its
        // RequireComponent attributes ask.
        go.AddComponent<AnimalBehaviorTest>();
        Player = go.AddComponent<RpgPlayerController>();

        var capsule = go.AddComponent<CapsuleCollider>();
        capsule.center = new Vector3(0f, 0.75f, 0f);
        // Centre 0.75 with height 1.5 spans y = 0 to 1.5, so the capsule's bottom touches the
        // ground's top face.
        capsule.height = 1.5f;
        capsule.radius = 0.5f;

        Child(go, "Input", true).AddComponent<MalbersInput>();

        var mouth = Child(go, "MouthParent", true);
        // The mouth point is 0.8 up and 0.9 ahead in the player's local space.
        mouth.transform.localPosition = new Vector3(0f, 0.8f, 0.9f);
        Player.MouthParent = mouth.transform;

        var family = Child(go, "FamilyPoint", true);
        // The family point is 2 units behind the player.
        family.transform.localPosition = new Vector3(0f, 0f, -2f);
        Player.FamilyPoint = family.AddComponent<FamilyPointStats>();

        // Switched on only after every field above is set, so the components wake with their
        // references already in place.
        go.SetActive(true);
    }

    /// <summary>
    /// A prey animal as the island's spawners place it: fights back (attack 5), gives 40 XP, counts as
    /// a "boar" kill. Its fields are wired before it wakes; Start runs on the next frame.
    /// </summary>
    public MobAi SpawnPrey(Vector3 position)
    {
        var go = Inactive(PreyName);
        go.transform.position = position;

        var stats = go.AddComponent<Stats>();
        stats.attack = 5;
        // With 60 health, an attack must land enough hits to bring it from 60 to 0.
        stats.maxHealth = 60;
        stats.rewardXp = 40;
        go.AddComponent<LiveSystem>();
        go.AddComponent<AnimalBehaviorTest>();

        var body = go.AddComponent<BoxCollider>();
        body.center = new Vector3(0f, 0.5f, 0f);
        // Centre 0.5 with height 1 spans y = 0 to 1; the 1.4 length lies along z, towards the
        // player.
        body.size = new Vector3(0.8f, 1f, 1.4f);
        // A kinematic body moves only when its transform is set, not under physics forces.
        go.AddComponent<Rigidbody>().isKinematic = true;

        var bone = Child(go, "Spine", true);
        bone.transform.localPosition = new Vector3(0f, 0.5f, 0f);
        var mesh = Child(go, "Mesh", true).AddComponent<SkinnedMeshRenderer>();
        // One child bone, 0.5 up, serves as both the whole bone list and the root bone of a
        // renderer that has no mesh.
        mesh.bones = new[] { bone.transform };
        mesh.rootBone = bone.transform;

        go.AddComponent<BloodSpawner>().bloodPrefab = BloodPrefab;
        go.AddComponent<MapMarker>().markerSprite = PreyIcon;
        go.AddComponent<QuestItem>().name = new ItemName { name = PreyName };

        // MobAi is added last, so every other component is already on the object when it wakes.
        var prey = go.AddComponent<MobAi>();
        go.SetActive(true);
        return prey;
    }

    private static GameObject Inactive(string name)
    {
        // A new object starts active; it is switched off at once, so components added afterwards
        // wake only on SetActive(true).
        var go = new GameObject(name);
        go.SetActive(false);
        return go;
    }

    private static GameObject Child(GameObject parent, string name, bool active)
    {
        var go = new GameObject(name);
        // Passing false keeps the local transform at zero, so the child starts at its parent's
        // origin; an active child of an inactive parent still stays inactive in the hierarchy.
        go.transform.SetParent(parent.transform, false);
        go.SetActive(active);
        return go;
    }
}
