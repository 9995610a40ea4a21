/*
 * Runs prototype and small scene components through simulated frames. The Animal builder assembles
 * test animals, each with health, a collider, a motor and a highlight ring child. Press holds a
 * key down for a single frame. The long test wires a prototype controller to its UI and prefabs,
 * then follows its animal through a skill, hits, movement, healing, death and the game-over
 * screen. The remaining tests cover dragging the photo-booth tripod, several single-purpose scene
 * components, and minimap markers alongside a teleport trigger.
 */
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Velnotia.SimEngine;
using Xunit;

public class PrototypeTests : GameTest
{
    static T Add<T>(string name) where T : Component
    {
        // Each call creates its own GameObject, so components added this way never share an
        // object.
        return new GameObject(name).AddComponent<T>();
    }

    static void Press(string key)
    {
        // The key is down during exactly one Frame and is released afterwards.
        EngineHost.SetKey(key, true);
        EngineHost.Frame();
        EngineHost.SetKey(key, false);
    }

    // An animal of the prototype scene: body, motor, stats, health, collider and its selection ring.
    static AnimalBehaviorTest Animal(string name, float z)
    {
        // The animal stays inactive until every component is added, so none of them wakes before
        // the others exist.
        var go = Inactive(name);
        go.transform.position = new Vector3(0f, 0f, z);
        go.AddComponent<LiveSystem>();
        go.AddComponent<BoxCollider>();
        new GameObject("Ring").AddComponent<HighlightCircle>().transform.SetParent(go.transform, false);
        var body = go.AddComponent<AnimalBehaviorTest>();
        go.SetActive(true);
        return body;
    }

    static bool Ringed(AnimalBehaviorTest animal)
    {
        // A ring counts as shown while its renderer is enabled.
        return animal.GetComponentInChildren<HighlightCircle>().GetComponent<Renderer>().enabled;
    }

    [Fact]
    public void PrototypeControllerDrivesItsAnimalFightsWithSkillsAndEndsTheGame()
    {
        AudioConfig.Init();
        var player = Animal("Player", 0f);
        var near = Animal("Near", 2f);
        var far = Animal("Far", 2.8f);
        // The controller stays inactive until all its references are set, then wakes on the first
        // activation.
        var go = Inactive("Controller");
        var c = go.AddComponent<PlayerControllerTest>();
        c.target = player;
        c.cameraFollow = Add<SmoothFollow>("Camera");
        c.miniMap = Add<MapCanvasController>("Map");
        c.miniMap.playerArrow = Add<Image>("Arrow").gameObject.AddComponent<MapArrow>();
        c.PlayerHealthBar = Add<Image>("Hp");
        c.PlayerHealthLabel = Add<Text>("HpLabel");
        c.canAttackLabel = new GameObject("CanAttack");
        c.playerControllerScreen = Inactive("GameOver");
        c.incAttackFxPrefab = new GameObject("Boost");
        c.healEffectPrefab = new GameObject("Heal");
        c.bloodEffectPrefab = new GameObject("Blood");
        c.damageLabelPrefab = Add<TextMesh>("Damage").gameObject;
        c.slider = Add<Slider>("Slider");
        c.bloodPosition = player.transform;
        go.SetActive(true);
        EngineHost.Frame();

        Assert.Same(player.transform, c.cameraFollow.target);
        Assert.Same(player, PlayerControllerTest.playerObject);
        Assert.Equal("100/100", c.PlayerHealthLabel.text);
        // The near animal at 2 units is in attack range and ringed; the one at 2.8 units is not.
        Assert.True(c.canAttackLabel.activeSelf && Ringed(near));
        Assert.False(Ringed(far));

        // The +8 skill, then a hit on the nearest animal.
        Press("joystick 1 button 3");
        EngineHost.SetKey(KeyCode.Space, true);
        EngineHost.Frame();
        EngineHost.SetKey(KeyCode.Space, false);
        // The boosted hit does 10 + 8 = 18 to the nearest animal only.
        Assert.Equal(100 - 18, near.GetComponent<LiveSystem>().CurrentHealth);
        Assert.Equal(100, far.GetComponent<LiveSystem>().CurrentHealth);
        Assert.Equal("-18", GameObject.Find("Damage(Clone)").GetComponent<TextMesh>().text);
        Assert.NotNull(player.transform.Find("Boost(Clone)"));
        // The slider tracks the skill's timer: about half at 2.5 seconds and empty by 5.1.
        EngineHost.Run(2.5f);
        Assert.InRange(c.slider.value, 0.45f, 0.55f);
        Assert.NotNull(GameObject.Find("Blood(Clone)"));
        EngineHost.Run(2.6f);
        Assert.Equal(0f, c.slider.value);
        c.AttackBtnAction();
        EngineHost.Frame();
        // Once the slider is empty the button hit does the plain 10 again.
        Assert.Equal(100 - 18 - 10, near.GetComponent<LiveSystem>().CurrentHealth);

        // Walking, running and turning move the body through its motor; the minimap arrow follows.
        EngineHost.Run(1f);
        EngineHost.SetAxis("Vertical", 1f);
        EngineHost.SetAxis("Horizontal", 1f);
        EngineHost.Frame();
        Assert.Equal(AnimalBehaviorTest.AnimalState.ANIMAL_RUNNING, player.State);
        // One frame of 1/60 s at running pace moves 6/60, and the minimap arrow turns by 2 degrees
        // in that frame.
        Assert.Equal(6f / 60f, player.transform.position.z, 3);
        Assert.Equal(-2f, Mathf.DeltaAngle(0f, c.miniMap.playerArrow.ArrowRect.rotation.eulerAngles.z), 2);
        EngineHost.SetAxis("Vertical", 0f);
        EngineHost.SetAxis("Horizontal", 0f);

        Press("joystick 1 button 2");
        // Button 2 spawns the heal effect on the body.
        Assert.NotNull(player.transform.Find("Heal(Clone)"));
        player.GetComponent<LiveSystem>().takeDamage(40);
        // The health bar's x scale and label follow health: 60 of 100.
        Assert.Equal(0.6f, c.PlayerHealthBar.rectTransform.localScale.x, 4);
        Assert.Equal("60/100", c.PlayerHealthLabel.text);
        player.GetComponent<LiveSystem>().takeDamage(60);
        // At zero health the near animal's ring goes off, and the game-over screen shows between
        // 2.9 and 3.1 seconds later.
        Assert.False(Ringed(near));
        EngineHost.Run(2.9f);
        Assert.False(c.playerControllerScreen.activeSelf);
        EngineHost.Run(0.2f);
        Assert.True(c.playerControllerScreen.activeSelf);

        // The dead animal moves and attacks nothing.
        Vector3 at = player.transform.position;
        int nearHealth = near.GetComponent<LiveSystem>().CurrentHealth;
        EngineHost.SetAxis("Vertical", 1f);
        c.AttackBtnAction();
        EngineHost.Run(0.5f);
        // Comparing one tuple checks both that the body stayed put and that the near animal kept
        // its health.
        Assert.Equal((at, nearHealth), (player.transform.position, near.GetComponent<LiveSystem>().CurrentHealth));
        NoErrors();
    }

    [Fact]
    public void TripodIsDraggedAlongTheGroundFacingThePlayer()
    {
        var o = new Outing();
        o.Player.transform.forward = Vector3.right;
        var booth = Inactive("Booth").AddComponent<PhotoBoothController>();
        booth.mainCanvas = Add<Canvas>("Main");
        booth.boothCanvas = Add<Canvas>("BoothCanvas");
        booth.mainCam = o.Camera;
        var cam = booth.orbitalCamera = Add<Camera>("Orbit");
        var orbit = cam.gameObject.AddComponent<GE_OrbitCamera>();
        booth.tripod = Inactive("Tripod");
        // groundMask 1 is the bit for layer 0, so it does not include the tripod's layer 8.
        booth.tripod.layer = 8;
        booth.tripod.AddComponent<BoxCollider>();
        var tc = booth.tripod.AddComponent<TripodController>();
        tc.tripodCam = Add<Camera>("TriCam");
        tc.tripodBody = new GameObject("Body");
        booth.placeBtn = Add<Button>("Place");
        booth.camFocus = Add<Image>("Focus");
        booth.orbitModBtn = new GameObject("OrbitBtn");
        booth.tripodModBtn = new GameObject("TripodBtn");
        booth.groundMask = 1;
        booth.gameObject.SetActive(true);
        booth.EnterBooth();
        EngineHost.Frame();
        booth.EnableTripodMode();

        // Pressing the mouse on the tripod's screen point grabs it and disables the orbit camera.
        EngineHost.SetMouse(cam.WorldToScreenPoint(booth.tripod.transform.position));
        EngineHost.SetMouseButton(0, true);
        EngineHost.Frame();
        Assert.False(orbit.enabled);
        var spot = new Vector3(-2f, 0f, 1f);
        EngineHost.SetMouse(cam.WorldToScreenPoint(spot));
        EngineHost.Frame();
        // Dragging the mouse drops the tripod exactly on the ground point under the cursor.
        Assert.Equal(0f, Vector3.Distance(spot, booth.tripod.transform.position), 3);
        var toPlayer = o.Player.transform.position - spot;
        toPlayer.y = 0f;
        // Zeroing y compares only the horizontal direction from the tripod to the player.
        Assert.Equal(0f, Vector3.Angle(toPlayer, booth.tripod.transform.forward), 1);
        EngineHost.SetMouseButton(0, false);
        EngineHost.Frame();
        // Releasing the button gives control back to the orbit camera.
        Assert.True(orbit.enabled);
        NoErrors();
    }
    [Fact]
    public void SmallSceneComponentsDoTheirPart()
    {
        var fly = Inactive("Fly").AddComponent<FlyingCamera>();
        fly.start = new GameObject("Start").transform;
        fly.finish = new GameObject("Finish").transform;
        fly.finish.position = new Vector3(0f, 0f, 10f);
        var bar = Inactive("BarWorld").AddComponent<HealthBarWorld>();
        bar.HealthBar = new GameObject("Health");
        bar.HealthBar.transform.localScale = new Vector3(2f, 1f, 1f);
        var spawner = Inactive("Spawner").AddComponent<PrefabSpawner>();
        // The spawner gets one item: a rock to place at (1,0,0) with scale 2.
        spawner.items = new[] { new PrefabSpawner.SpawnItem { Prefab = new GameObject("Rock"), Position = Vector3.right, Scale = Vector3.one * 2f } };
        var batch = Inactive("Batch");
        batch.transform.position = Vector3.right;
        batch.AddComponent<GroupBatcher>();
        // Two parts, each with a single vertex, at z 0 and z 1.
        for (int i = 0; i < 2; i++)
        {
            var part = new GameObject("Part").AddComponent<MeshFilter>();
            part.sharedMesh = new Mesh { vertices = new[] { Vector3.forward * i } };
            part.gameObject.AddComponent<MeshRenderer>();
            part.transform.SetParent(batch.transform, false);
        }
        var spin = Inactive("Spin").AddComponent<PouncedEnemy>();
        spin.rotation = new Vector3(0f, 90f, 0f);
        spin.child = new GameObject("Stars");
        var scroll = Inactive("Scroll");
        scroll.AddComponent<Scrollbar>();
        scroll.AddComponent<Velnotia.ScrollInitPostion>();
        var family = Inactive("Family").AddComponent<FamilyWindowActionOnStart>();
        family.IsShowWindow = true;
        family.window = Add<ShowableWindow>("Window");
        var joy = Add<JoyEffect>("Joy");
        // All of these components are activated together after their fields are set, so each one
        // wakes fully configured.
        foreach (var c in new Component[] { fly, bar, spawner, batch.transform, spin, scroll.transform, family })
        {
            c.gameObject.SetActive(true);
        }
        EngineHost.Run(1.25f);

        // After 1.25 seconds the flying camera is near z 5 on its way from 0 to 10.
        Assert.InRange(fly.transform.position.z, 4.8f, 5.2f);
        bar.SetHealthLevel(0.5f);
        // A level of 0.5 halves the bar's starting x scale of 2.
        Assert.Equal(1f, bar.HealthBar.transform.localScale.x);
        var rock = spawner.transform.Find("Rock(Clone)");
        Assert.Equal(Vector3.right, rock.position);
        Assert.Equal(Vector3.one * 2f, rock.localScale);
        // The spawner removes its own component once it has spawned.
        Assert.Null(spawner.GetComponent<PrefabSpawner>());
        // The merged mesh holds both vertices shifted by the group's offset of (1,0,0), and the
        // parts' renderers are switched off.
        Assert.Equal(new[] { Vector3.right, new Vector3(1f, 0f, 1f) }, batch.GetComponent<MeshFilter>().sharedMesh.vertices);
        Assert.All(batch.transform.Cast<Transform>(), t => Assert.False(t.GetComponent<MeshRenderer>().enabled));
        // Turning at 90 degrees a second for 1.25 seconds gives 112.5 degrees.
        Assert.Equal(112.5f, spin.child.transform.localRotation.eulerAngles.y, 0);
        Assert.Equal(1f, scroll.GetComponent<Scrollbar>().value);
        Assert.True(family.window.GetComponent<Animator>().GetBool("IsShown"));
        EngineHost.Run(4f);
        // By about 5.25 seconds the joy effect has destroyed itself.
        Assert.True(joy == null);
        NoErrors();

        var animators = Enumerable.Range(0, 4).Select(i => Add<Animator>("Lock" + i)).ToArray();
        var dl = Add<DebugLock>("DebugLock");
        dl.animator = animators[0];
        dl.coinTextAnimator = animators[1];
        dl.lockAnimator = animators[2];
        dl.lockLightAnimator = animators[3];
        dl.Unlock();
        dl.Unlocked();
        // Unlock followed by Unlocked leaves lockState 2 on the main animator and 1 on the other
        // three.
        Assert.Equal(new[] { 2, 1, 1, 1 }, animators.Select(a => a.GetInteger("lockState")));

        // A level above 1 gives the full starting scale of 2.
        bar.SetHealthLevel(3f);
        Assert.Equal(2f, bar.HealthBar.transform.localScale.x);
        Add<OpenIABHandler>("Iab");
        var iab = Add<OpenIABHandler>("Iab2");
        bool paid = false;
        iab.OnPurchaseSucceeded = () => paid = true;
        iab.PurchaseProduct(0);
        EngineHost.Frame();
        // With two handlers created, Instance refers to the later one.
        Assert.Same(iab, OpenIABHandler.Instance);
        Assert.False(paid);
        // Buying product 0 fails with a price error and never calls the success callback.
        Assert.Contains(EngineHost.Logs, l => l.Type == LogType.Error && l.Message == "Price must be bigger than 0");
    }

    [Fact]
    public void MapMarkersStayInsideTheMapTeleportAreaGreetsOnlyThePlayerAndPounceSignsGo()
    {
        var map = Add<InnerMap>("Map");
        map.InnerMapRect.sizeDelta = new Vector2(200f, 150f);
        var o = new Outing();
        var area = Inactive("Teleport");
        area.AddComponent<BoxCollider>().isTrigger = true;
        area.AddComponent<TeleportArea>();
        area.SetActive(true);
        o.Prey.transform.position = new Vector3(100f, 0f, 0f);
        // The sign is set to be destroyed after one second.
        var sign = PouncedEnemySystem.SpawnSignAndDestroy(o.Prey.gameObject, 1f);
        EngineHost.Frame();

        var marker = map.GetComponentsInChildren<Image>().Last();
        // The prey at x 100 lies outside the map, so its marker is held 75 from the centre, half
        // of the map's 150 height.
        Assert.Equal(75f, marker.rectTransform.anchoredPosition.magnitude, 3);
        // The teleport area logs its message once, only for the player.
        Assert.Single(EngineHost.Logs, l => l.Message == "Show go home button");
        Assert.NotNull(sign);
        EngineHost.Run(1f);
        Assert.True(sign == null);
        NoErrors();
    }
}
