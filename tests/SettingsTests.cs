/*
 * Checks the settings and storage side of the game: the settings window and quality toggles,
 * storage bindings, preferences migration on iPhone and Android paths, the reminder notification,
 * sheet-loaded animal stats, the legacy RPGSystem save, the potion button and loot box, the photo
 * booth and several small components. Parts are built from bare GameObjects, usually inactive
 * until wired, and driven through the StandIn EngineHost (frames, timed runs, platform, mouse).
 * Facts then read logs, PlayerPrefs or component state. File-based facts create a unique temporary
 * folder and point the code at it through an environment variable or through symbolic links at the
 * device paths it reads.
 */
using System;
using System.IO;
using System.Linq;
using Assets.Scripts.Storage.Bindings.UGUI;
using Assets.Scripts.Storage.Properties;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Velnotia;
using Velnotia.SimEngine;
using Xunit;
using Q = Velnotia.QualityController.LevelOfQuality;

public class SettingsTests : GameTest
{
    /// <summary>
    /// With a null parent the object stays at the scene root; SetParent with false keeps the local
    /// transform values instead of the world ones.
    /// </summary>
    static T Add<T>(GameObject parent, string name) where T : Component
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform, false);
        return go.AddComponent<T>();
    }

    static string TempDir()
    {
        // The GUID in "N" format (32 hex digits, no dashes) gives each call its own folder, so
        // facts never share files.
        string dir = Path.Combine(Path.GetTempPath(), "settings-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        return dir;
    }

    [Fact]
    public void SettingsWindowSetsLevelsQualityAndCameraMode()
    {
        // A fresh start, where nothing has played a sound yet: the game's start subscribes the audio manager.
        RpgData.OnMusicChanged = RpgData.OnSoundChanged = null;
        // The configurator gets 0.6 s of engine time before the settings window is built.
        new GameObject("configurator").AddComponent<GlobalConfiurator>();
        EngineHost.Run(0.6f);
        // Quality is set to MID before the toggle group exists, so its enable must tick mid alone.
        RpgData.QualityLevel = Q.MID;
        var window = Inactive("Settings");
        var tab = window.AddComponent<SettingsWindowTabController>();
        tab.musicSlider = Add<Slider>(window, "Music");
        tab.soundSlider = Add<Slider>(window, "Sound");
        tab.sensitivitySlider = Add<Slider>(window, "Sensitivity");
        tab.sensitivitySlider.maxValue = 3f;
        tab.restartWindow = new GameObject("Restart");
        tab.restartWindow.SetActive(false);
        // The sliders' change events are wired to the tab's setters here, and the window is
        // activated only afterwards; one frame later each slider must show the stored level.
        tab.musicSlider.onValueChanged.AddListener(v => tab.SetMusic = v);
        tab.soundSlider.onValueChanged.AddListener(v => tab.SetSound = v);
        tab.sensitivitySlider.onValueChanged.AddListener(v => tab.SetSensitivity = v);
        window.SetActive(true);
        EngineHost.Frame();
        Assert.Equal((RpgData.MusicLevel, RpgData.SoundLevel, RpgData.TurnSensitivity), (tab.musicSlider.value, tab.soundSlider.value, tab.sensitivitySlider.value));

        var quality = Inactive("Quality");
        var group = quality.AddComponent<QualityToggleGroup>();
        group.low = Add<Toggle>(quality, "Low");
        group.mid = Add<Toggle>(quality, "Mid");
        group.high = Add<Toggle>(quality, "High");
        quality.SetActive(true);
        Assert.True(group.mid.isOn);
        Assert.False(group.low.isOn || group.high.isOn);

        // Moving the sliders writes through those listeners into RpgData.
        tab.musicSlider.value = 0.2f;
        tab.soundSlider.value = 0.8f;
        tab.sensitivitySlider.value = 2f;
        Assert.Equal(0.2f, RpgData.MusicLevel);
        Assert.Equal(2f, RpgData.TurnSensitivity);
        // The click played by the mid toggle follows the new sound level.
        var click = UnityEngine.Object.FindObjectsOfType<AudioSource>().Single();
        // The expected volume is the configured click volume times the new sound level: a base of
        // 0.5 gives 0.4.
        Assert.Equal(AudioConfig.GetSoundByName("click").volume * 0.8f, click.volume, 4);

        // Choosing the level already in use opens no restart window; choosing HIGH opens it but
        // keeps MID stored until SetSelectedQualityLevel applies it, after which SetView ticks
        // high.
        tab.SetQualityLevel((int)Q.MID);
        Assert.False(tab.restartWindow.activeSelf);
        tab.SetQualityLevel((int)Q.HIGH);
        Assert.True(tab.restartWindow.activeSelf);
        Assert.Equal(Q.MID, RpgData.QualityLevel);
        tab.SetSelectedQualityLevel();
        group.SetView();
        Assert.Equal(Q.HIGH, RpgData.QualityLevel);
        Assert.True(group.high.isOn);

        // The outing starts with the saved camera mode.
        PlayerPrefs.SetInt("velnotia_is_camera_fixed", 1);
        // With the flag saved as 1, the outing starts with SmoothFollowCamera disabled;
        // SetCameraModeFixed(true) enables it, and SwitchCameraMode disables it again and clears
        // IsCameraFixed.
        var o = new Outing();
        Assert.False(o.Game.SmoothFollowCamera.enabled);
        o.Actions.SetCameraModeFixed(true);
        Assert.True(o.Game.SmoothFollowCamera.enabled);
        o.Actions.SwitchCameraMode();
        Assert.False(RpgData.IsCameraFixed);
        Assert.False(o.Game.SmoothFollowCamera.enabled);
        NoErrors();
    }

    [Fact]
    public void BindingsShowStoredValuesAndFollowThem()
    {
        var coins = Inactive("Coins");
        var coinsLabel = coins.AddComponent<Text>();
        // Path names a member as "Type.Field"; both binding objects are activated only after Path
        // is set.
        coins.AddComponent<IntBinding>().Path = "RpgDataExperimental.CoinsAmount";
        var name = Inactive("Name");
        var nameLabel = name.AddComponent<Text>();
        name.AddComponent<StringBinding>().Path = "RpgDataExperimental.PlayerName";
        coins.SetActive(true);
        name.SetActive(true);
        Assert.Equal(RpgDataExperimental.CoinsAmount.Value.ToString(), coinsLabel.text);

        // Changes reach active labels at once, and PlayerName is also persisted under
        // velnotia_player_name, read back here through a fresh StringStorageProperty.
        RpgDataExperimental.CoinsAmount.Value += 5;
        RpgDataExperimental.PlayerName.Value = "Rex";
        Assert.Equal(RpgDataExperimental.CoinsAmount.Value.ToString(), coinsLabel.text);
        Assert.Equal("Rex", nameLabel.text);
        Assert.Equal("Rex", new StringStorageProperty("velnotia_player_name").Value);
        NoErrors();

        // An inactive binding stops following: its label keeps "Rex" after the value becomes
        // "Ash".
        name.SetActive(false);
        RpgDataExperimental.PlayerName.Value = "Ash";
        Assert.Equal("Rex", nameLabel.text);

        // A missing field and a field of the wrong type each log an error naming the field; the
        // last assert checks neither throws.
        var wrong = Inactive("Wrong");
        wrong.AddComponent<Text>();
        wrong.AddComponent<IntBinding>().Path = "RpgDataExperimental.Coins";
        wrong.SetActive(true);
        Assert.Contains(EngineHost.Logs, l => l.Type == LogType.Error && l.Message.Contains("Field not found: Coins"));
        var mistyped = Inactive("Mistyped");
        mistyped.AddComponent<Text>();
        mistyped.AddComponent<IntBinding>().Path = "RpgDataExperimental.PlayerName";
        mistyped.SetActive(true);
        Assert.Contains(EngineHost.Logs, l => l.Type == LogType.Error && l.Message.Contains("Field PlayerName has incorrect type"));
        Assert.DoesNotContain(EngineHost.Logs, l => l.Type == LogType.Exception);
    }

    [Fact]
    public void PrefsMigrationListsKeysOfTheDevicePrefsFile()
    {
        // On the default platform the migration is expected to write exactly one log line.
        new GameObject("Migration").AddComponent<PlayerPrefsMigration>();
        int hostLogs = EngineHost.Logs.Count;
        Assert.Equal(1, hostLogs);

        // The device's preferences folder is linked to a temporary one for the test.
        string dir = TempDir();
        Directory.CreateDirectory(Path.Combine(dir, "Library", "Preferences"));
        File.WriteAllText(Path.Combine(dir, "Library", "Preferences", Application.identifier + ".plist"),
            "<?xml version=\"1.0\"?><plist version=\"1.0\"><dict><key>velnotia_playercoins</key><integer>42</integer></dict></plist>");
        // made records whether /Apps was absent, so cleanup removes that folder only when this
        // fact created it; the link is removed in finally even if the migration throws.
        bool made = !Directory.Exists("/Apps");
        // The migration is expected to read
        // /Apps/<identifier>/Library/Preferences/<identifier>.plist and log each key alone and
        // then as "key : value", e.g. velnotia_playercoins : 42.
        string link = "/Apps/" + Application.identifier;
        Directory.CreateDirectory("/Apps");
        Directory.CreateSymbolicLink(link, dir);
        try
        {
            EngineHost.Platform = RuntimePlatform.IPhonePlayer;
            new GameObject("Migration").AddComponent<PlayerPrefsMigration>();
        }
        finally
        {
            Directory.Delete(link);
            if (made) Directory.Delete("/Apps");
        }
        var logs = EngineHost.Logs.Select(l => l.Message).ToList();
        Assert.Contains("velnotia_playercoins", logs);
        Assert.Contains("[PLayerPrefsMigration]: velnotia_playercoins : 42", logs);

        // On Android the engine's shared-preferences file of the app is read the same way.
        dir = TempDir();
        File.WriteAllText(Path.Combine(dir, Application.identifier + ".xml"),
            "<?xml version='1.0' encoding='utf-8' standalone='yes' ?><map><string name=\"velnotia_player_name\">Rex</string><int name=\"velnotia_meatcount\" value=\"7\" /></map>");
        made = !Directory.Exists("/data/data");
        link = "/data/data/" + Application.identifier;
        Directory.CreateDirectory(link);
        Directory.CreateSymbolicLink(link + "/shared_prefs", dir);
        try
        {
            EngineHost.Platform = RuntimePlatform.Android;
            new GameObject("Migration").AddComponent<PlayerPrefsMigration>();
        }
        finally
        {
            Directory.Delete(link, true);
            if (made) Directory.Delete("/data", true);
        }
        logs = EngineHost.Logs.Select(l => l.Message).ToList();
        Assert.Contains("[PLayerPrefsMigration]: velnotia_player_name : Rex", logs);
        Assert.Contains("[PLayerPrefsMigration]: velnotia_meatcount : 7", logs);

        // A first start has no preferences file yet: nothing to migrate.
        new GameObject("Migration").AddComponent<PlayerPrefsMigration>();
        // The first call above still ran on Android; this one runs on iPhone with the links
        // removed, so neither finds a file and neither may log an error.
        EngineHost.Platform = RuntimePlatform.IPhonePlayer;
        new GameObject("Migration").AddComponent<PlayerPrefsMigration>();
        NoErrors();
    }

    [Fact]
    public void ReminderNotificationIsScheduledWithItsIcon()
    {
        // One frame after the controller is added, exactly one notification must be scheduled,
        // titled reminder with the ic_launcher large icon.
        new GameObject("Notifications").AddComponent<LocalNotificationController>();
        EngineHost.Frame();
        var n = NotificationsHost.Scheduled.Single();
        Assert.Equal("reminder", n.Title);
        Assert.Equal("ic_launcher", n.LargeIcon);
    }

    static Stats Animal(string name)
    {
        // Stats and StatUpdater are both added while the object is inactive, so StatUpdater's
        // enable runs with Stats present.
        var go = Inactive(name);
        var stats = go.AddComponent<Stats>();
        go.AddComponent<StatUpdater>();
        go.SetActive(true);
        return stats;
    }

    [Fact]
    public void SheetStatsReachAnimalsOnceBeforeOrAfterTheyAreEnabled()
    {
        // The table gives boar every field and wolf only attack and health; CLOUD_TABLES_DIR
        // points the loader at this folder and is cleared after two frames so it cannot reach
        // later facts.
        string dir = TempDir();
        File.WriteAllText(Path.Combine(dir, "AnimalStats.json"),
            "[{\"name\":\"boar\",\"attack\":11,\"health\":90,\"hitDistance\":2.5,\"rewardXp\":33},{\"name\":\"wolf\",\"attack\":20,\"health\":120}]");
        Environment.SetEnvironmentVariable("CLOUD_TABLES_DIR", dir);
        // The boar exists before any loader, so its stats must arrive after loading rather than on
        // its own enable.
        var early = Animal("boar");
        var loader = new GameObject("Loader").AddComponent<GoogleSheetDataLoader>();
        // A second loader is added; after the frames the first must remain as
        // GoogleSheetDataLoader.I and be the only instance left.
        new GameObject("Loader2").AddComponent<GoogleSheetDataLoader>();
        EngineHost.Frame();
        EngineHost.Frame();
        Environment.SetEnvironmentVariable("CLOUD_TABLES_DIR", null);

        Assert.Same(loader, GoogleSheetDataLoader.I);
        Assert.Single(UnityEngine.Object.FindObjectsOfType<GoogleSheetDataLoader>());
        Assert.Equal(90, early.maxHealth);
        Assert.Equal(33, early.rewardXp);
        // An animal created after loading gets the wolf's attack 20 on enable; re-enabling its
        // StatUpdater later must not apply the sheet again, so the changed attack of 1 stays.
        var late = Animal("wolf");
        Assert.Equal(20, late.attack);
        late.attack = 1;
        late.enabled = false;
        late.GetComponent<StatUpdater>().enabled = false;
        late.GetComponent<StatUpdater>().enabled = true;
        Assert.Equal(1, late.attack);
        NoErrors();
    }

    [Fact]
    public void LegacyRpgSystemSavesEveryValueAndLevelsUp()
    {
        // Level l needs 100 × (l + 1) XP while l < 3 (100, 200, 300) and 0 from level 3 on.
        RPGSystem.DataPerLevel xp = l => l < 3 ? 100 * (l + 1) : 0;
        var rpg = new RPGSystem(xp);
        int levels = 0;
        rpg.levelUpEvent += l => levels = l;
        rpg.addPoints(3);
        rpg.addDamage(7);
        rpg.addRunSpeed(1.5f);
        rpg.addSpeedLevel(2);
        for (int i = 0; i < 5; i++) rpg.addFamilyMember();
        // 130.9 XP passes the 100 needed at level 0, so levelUpEvent reports 1; 30 XP remain, the
        // fraction dropped, as the 30/200 below shows.
        rpg.incXp(130.9f);
        Assert.Equal(1, levels);

        // A new RPGSystem and DataHandler must read back what the first saved: level 1, attack 7,
        // 3 points, five family-member calls read as 3, run speed 1.5 and speed level 2.
        var back = new RPGSystem(xp);
        Assert.Equal(1, back.CurrentLevel);
        Assert.Equal(7, back.getAttack());
        Assert.Equal(30f / 200f, back.getXpLevel());
        var data = new DataHandler();
        Assert.Equal(3, data.getPlayerPoints());
        Assert.Equal(3, data.getPlayerFamilyMembersLevel());
        Assert.Equal((1.5f, 2), (data.getPlayerRunSpeed(), data.getPlayerSpeedLevel()));
        // Two grants of 1000 XP reach the end of the table; the XP bar is then expected full (1)
        // and the saved progress level is 2.
        back.incXp(1000);
        back.incXp(1000);
        Assert.Equal(1f, back.getXpLevel());
        Assert.Equal(2, new DataHandler().getPlayerProgressLevel());
    }

    [Fact]
    public void PotionButtonSpendsAPotionAndCoolsDownAndLootBoxFills()
    {
        // With one potion, the first click spends it and raises OnInvoke once; the second click,
        // made during the cooldown, changes nothing.
        RpgData.HealthPotionAmount = 1;
        var go = Inactive("Potion");
        var bar = Add<Image>(go, "Bar").gameObject.AddComponent<ProgressBar>();
        var button = go.AddComponent<PotionSkillButton>();
        int used = 0;
        button.OnInvoke = new UnityEngine.Events.UnityEvent();
        button.OnInvoke.AddListener(() => used++);
        button.cooldownBar = bar;
        go.SetActive(true);

        button.Btn.onClick.Invoke();
        button.Btn.onClick.Invoke();
        Assert.Equal(0, RpgData.HealthPotionAmount);
        Assert.Equal(1, used);
        // 2.5 s into the cooldown the bar's x scale must be between 0.45 and 0.55; after 5.5 s in
        // all the button is interactable again, yet with no potion left a click still invokes
        // nothing.
        EngineHost.Run(2.5f);
        Assert.InRange(bar.Image.rectTransform.localScale.x, 0.45f, 0.55f);
        EngineHost.Run(3f);
        Assert.True(button.Btn.interactable);
        button.Btn.onClick.Invoke();
        Assert.Equal(1, used);

        var box = Inactive("Box").AddComponent<WatchVideoBoxLootDroper>();
        // A video chance of 0 and a health chance of 100 leave only the health branch, so one
        // frame after activation the box holds a Collectible of one HEALTH_POTION.
        box.chanceWatchVideo = 0;
        box.chanceHealth = 100;
        box.gameObject.SetActive(true);
        EngineHost.Frame();
        Assert.Equal(Collectible.CollectibleType.HEALTH_POTION, box.GetComponent<Collectible>().type);
        Assert.Equal(1, box.GetComponent<Collectible>().amount);
        NoErrors();
    }

    [Fact]
    public void PhotoBoothTakesPicturesFromOrbitAndTripod()
    {
        var o = new Outing();
        // The booth is wired while inactive: both canvases, the outing's camera, an orbit camera,
        // a tripod with its camera, body and collider, and the UI buttons and images.
        var booth = Inactive("Booth").AddComponent<PhotoBoothController>();
        booth.mainCanvas = Add<Canvas>(null, "Main");
        booth.boothCanvas = Add<Canvas>(null, "BoothCanvas");
        booth.mainCam = o.Camera;
        booth.orbitalCamera = Add<Camera>(null, "Orbit");
        booth.orbitalCamera.gameObject.AddComponent<GE_OrbitCamera>();
        booth.tripod = Inactive("Tripod");
        booth.tripod.AddComponent<BoxCollider>();
        var tc = booth.tripod.AddComponent<TripodController>();
        tc.tripodCam = Add<Camera>(booth.tripod, "TriCam");
        tc.tripodCam.gameObject.AddComponent<TriCamController>();
        tc.tripodBody = new GameObject("Body");
        booth.placeBtn = Add<Button>(null, "Place");
        booth.camFocus = Add<Image>(null, "Focus");
        booth.picData = Add<Image>(null, "Pic");
        booth.orbitModBtn = new GameObject("OrbitBtn");
        booth.tripodModBtn = new GameObject("TripodBtn");
        booth.picsPanel = new GameObject("Pics");
        booth.gameObject.SetActive(true);

        // Entering hides the main canvas and camera and, after a frame, puts the orbit camera 5
        // units from the point 1 unit above the player.
        booth.EnterBooth();
        EngineHost.Frame();
        Assert.False(booth.mainCanvas.gameObject.activeSelf || o.Camera.gameObject.activeSelf);
        Assert.Equal(5f, Vector3.Distance(booth.orbitalCamera.transform.position, o.Player.transform.position + Vector3.up), 3);
        // A picture taken and given one frame must yield a 400-pixel-wide texture.
        booth.TakePic();
        EngineHost.Frame();
        Assert.Equal(400, booth.picData.sprite.texture.width);

        // Tripod mode places the tripod 1.5 units in front of the player; placing it activates the
        // tripod camera and hides the body and the collider.
        booth.EnableTripodMode();
        Assert.Equal(o.Player.transform.position + o.Player.transform.forward * 1.5f, booth.tripod.transform.position);
        booth.PlaceBtn();
        Assert.True(tc.tripodCam.gameObject.activeSelf);
        Assert.False(tc.tripodBody.activeSelf || booth.tripod.GetComponent<Collider>().enabled);
        // Holding button 0, then moving the mouse up by Screen.dpi pixels, one inch, must turn the
        // tripod camera to -20° about the x axis.
        EngineHost.SetMouseButton(0, true);
        EngineHost.Frame();
        EngineHost.SetMouse(new Vector3(0f, Screen.dpi, 0f));
        EngineHost.Frame();
        Assert.Equal(-20f, Vector3.SignedAngle(Vector3.forward, tc.tripodCam.transform.forward, Vector3.right), 2);

        // Leaving restores the main canvas and camera and hides the tripod.
        booth.LeaveBooth();
        Assert.True(booth.mainCanvas.gameObject.activeSelf && o.Camera.gameObject.activeSelf);
        Assert.False(booth.tripod.activeSelf);
        NoErrors();
    }

    [Fact]
    public void SmallComponentsDoTheirPart()
    {
        // CameraConfig.Init runs before the camera's HomeCameraConfig gets a frame, after which
        // layer 9's cull distance must be 60.
        Velnotia.Config.CameraConfig.Init();
        var cam = new GameObject("Cam").AddComponent<Camera>();
        cam.gameObject.AddComponent<HomeCameraConfig>();

        var img = new GameObject("Bar").AddComponent<Image>();
        var bar = img.gameObject.AddComponent<ProgressBar>();
        bar.isInverse = true;
        // With isInverse set, progress 0.25 shows as 1 - 0.25 = 0.75 on the x scale.
        bar.SetProgress(0.25f);
        Assert.Equal(0.75f, img.rectTransform.localScale.x);

        // No Image or Animator is added here; Press must show Pressed on an Image of the same
        // object, and ShowWindow must set IsShown on an Animator beside the window.
        var changer = new GameObject("Grab").AddComponent<SpriteChanger>();
        changer.Pressed = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero);
        var window = new GameObject("Window").AddComponent<ShowableWindow>();
        EngineHost.Frame();
        Assert.Equal(60f, cam.layerCullDistances[9]);
        changer.Press();
        Assert.Same(changer.Pressed, changer.GetComponent<Image>().sprite);
        window.ShowWindow();
        Assert.True(window.GetComponent<Animator>().GetBool("IsShown"));

        var actions = new GameObject("Actions").AddComponent<TriggerActionsList>();
        actions.actionButton = Add<Button>(null, "Go");
        // HideActionButton deactivates the object of the assigned button.
        actions.HideActionButton();
        Assert.False(actions.actionButton.gameObject.activeSelf);
        NoErrors();
    }
}
