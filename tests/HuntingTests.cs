/*
 * Exercises the hunting game through simulated frames. Each test builds an outing with a player,
 * prey, controls and HUD, or one with its prey removed. It drives the outing through action calls,
 * input axes and pointer events, and advances time with EngineHost.Frame and Run. It then asserts
 * positions, health, energy, XP, labels, AI state and sounds. Shared helpers find a floating
 * TextMeshPro label by its text, pin a prey in place and look up a named clip on the global audio
 * manager.
 */
using System.Linq;
using CnControls;
using StandIn;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using Velnotia;
using Velnotia.SimEngine;
using Xunit;
using AiState = Velnotia.MobAi.AiState;

public class HuntingTests : GameTest
{
    // The XP amounts below are at the plain rate, whatever an earlier test bought.
    public HuntingTests()
    {
        RpgData.MultyplierCoinsAndExperience = 1;
    }

    /// <summary>
    /// True if any TextMeshPro in the scene shows exactly this text, so an older label with the
    /// same text would also count.
    /// </summary>
    static bool Label(string text) => Object.FindObjectsOfType<TextMeshPro>().Any(t => t.text == text);

    static MobAi Still(MobAi prey, Vector3 position)
    {
        var stats = prey.GetComponent<Stats>();
        // Zeroing both speeds keeps the prey on the spot whether its AI would walk or run.
        stats.walkSpeed = stats.runSpeed = 0f;
        prey.MakePeaceful();
        // The position is set after this frame, so that frame's update cannot move the prey off
        // the requested spot.
        EngineHost.Frame();
        prey.transform.position = position;
        return prey;
    }

    static Outing Alone()
    {
        var outing = new Outing();
        // Unity destroys objects at the end of the frame, so one Frame runs before returning and
        // later scene searches find no prey.
        Object.Destroy(outing.Prey.gameObject);
        EngineHost.Frame();
        return outing;
    }

    [Fact]
    public void JoystickWalksRunningDrainsEnergyAndStopsWithNoEnergy()
    {
        var o = Alone();
        // Pressing at the origin and dragging 50 pixels up pushes the joystick forward.
        var drag = new PointerEventData(null) { position = Vector2.zero };
        o.Joystick.OnPointerDown(drag);
        drag.position = new Vector2(0f, 50f);
        o.Joystick.OnDrag(drag);

        EngineHost.Run(1f);
        // One second of walking covers about 2 units along z.
        Assert.InRange(o.Player.transform.position.z, 1.8f, 2.2f);

        o.Actions.ToggleRunningState();
        EngineHost.Run(1f);
        // A second of running adds about 6 more, to near 8, and takes 3 to 5 energy from 100.
        Assert.InRange(o.Player.transform.position.z, 7.5f, 8.5f);
        Assert.InRange(o.Player.CurrentMana(), 95, 97);

        // Finer 0.05 steps over 25 seconds drain the rest. At zero energy the run animation stops
        // and the warning label shows.
        EngineHost.Run(25f, 0.05f);
        Assert.Equal(0, o.Player.CurrentMana());
        Assert.False(o.Player.IsRunningAnimationPlaying);
        Assert.True(Label("No energy!"));

        // The turn follows the saved sensitivity: 120 degrees a second at 1, twice as fast at 2.
        RpgData.TurnSensitivity = 2f;
        EngineHost.SetAxis("Horizontal", 1f);
        EngineHost.Run(0.25f);
        // A quarter second at 240 degrees a second gives 60 degrees, compared to whole degrees.
        Assert.Equal(60f, o.Player.transform.eulerAngles.y, 0);
        NoErrors();
    }

    [Fact]
    public void HealthAndEnergyRegenerateOnlyOnceTheRestoreDelayHasPassed()
    {
        var o = Alone();
        o.Player.TakeDamage(30);
        o.Player.ReduceMana(30);

        // Stopping 0.2 seconds short of the delay keeps frame rounding from starting regeneration
        // early, so both values are still 70.
        EngineHost.Run(PlayerConfig.RestoreStatsDelay - 0.2f);
        Assert.Equal(70, o.PlayerHealth.CurrentHealth);
        Assert.Equal(70, o.Player.CurrentMana());

        EngineHost.Run(1.2f);
        // About one second of regeneration has passed here, adding 3 to 6 points to each value.
        Assert.InRange(o.PlayerHealth.CurrentHealth, 73, 76);
        Assert.InRange(o.Player.CurrentMana(), 73, 76);
    }

    [Fact]
    public void AttackCostsEnergyHurtsThePreyWithALabelAndShowsItsHealthBar()
    {
        var o = new Outing();
        // A negative crit chance rules out critical hits, so a hit does the plain 10.
        o.Player.STATS.critPercents = -1;

        o.Actions.PlayerAttack();
        EngineHost.Frame();
        // The energy cost is taken in the first frame, before the hit lands.
        Assert.Equal(100 - PlayerConfig.ManaDecreasePerHit, o.Player.CurrentMana());
        EngineHost.Run(1f);

        Assert.Equal(50, o.Prey.LS.CurrentHealth);
        Assert.True(Label("-10"));
        Assert.True(o.EnemyHealth.Root.activeSelf);
        Assert.Equal(o.PreyIcon, o.EnemyHealth.EnemyIconImage.sprite);
        // The bar's x scale is current over maximum health: the prey starts at 60, so 50 / 60.
        Assert.Equal(50f / 60f, o.EnemyHealth.enemyHpBar.transform.localScale.x, 3);
        NoErrors();
    }

    [Fact]
    public void CriticalHitsTheSecondAttackAndAnAttackWithoutEnergy()
    {
        var o = new Outing();
        // A 100 percent chance makes every hit critical: the plain 10 becomes 12, taking 60 to 48.
        o.Player.STATS.critPercents = 100;

        o.Actions.PlayerAttack();
        EngineHost.Run(1.1f);
        Assert.Equal(48, o.Prey.LS.CurrentHealth);
        Assert.True(Label("Crit! -12"));

        int mana = o.Player.CurrentMana();
        o.Actions.PlayerAttack2();
        EngineHost.Run(1.1f);
        // The second attack takes 18 (48 to 30) and costs no energy.
        Assert.Equal(30, o.Prey.LS.CurrentHealth);
        Assert.True(Label("Crit! -18"));
        Assert.Equal(mana, o.Player.CurrentMana());

        // This leaves one point less energy than a hit costs, so the next attack is refused:
        // health stays 30 and the warning shows.
        o.Player.ReduceMana(mana - PlayerConfig.ManaDecreasePerHit + 1);
        o.Actions.PlayerAttack();
        EngineHost.Run(1.1f);
        Assert.Equal(30, o.Prey.LS.CurrentHealth);
        Assert.True(Label("No energy!"));
    }

    [Fact]
    public void PounceReachesTwiceAsFarForHalfDamageAndStunsThePrey()
    {
        var o = new Outing();
        o.Player.STATS.critPercents = -1;
        // At 3.5 units the prey is out of reach of the plain attack, which leaves it at 60.
        var prey = Still(o.Prey, new Vector3(0f, 0f, 3.5f));

        o.Actions.PlayerAttack();
        EngineHost.Run(1.1f);
        Assert.Equal(60, prey.LS.CurrentHealth);

        // Running forward for two frames and then attacking makes a pounce. It reaches 3.5 units
        // and deals 5, half the plain 10.
        o.Actions.ToggleRunningState();
        EngineHost.SetAxis("Vertical", 1f);
        EngineHost.Frame();
        EngineHost.Frame();
        o.Actions.PlayerAttack();
        EngineHost.Frame();
        EngineHost.SetAxis("Vertical", 0f);
        EngineHost.Run(0.6f);

        Assert.Equal(55, prey.LS.CurrentHealth);
        Assert.Equal(AiState.STATE_STUNNED, prey.State);
        Assert.NotNull(GameObject.Find("PouncedAttackLabel(Clone)"));
        Assert.NotNull(GameObject.Find("DummySign(Clone)"));
        NoErrors();
    }

    [Fact]
    public void StealthAttackFromBehindAWanderingPreyDoublesDamageOnlyThere()
    {
        var o = new Outing();
        o.Player.STATS.critPercents = -1;
        var prey = Still(o.Prey, new Vector3(0f, 0f, 2.5f));

        // The identity rotation points the prey along +z, turning its back to the player.
        prey.transform.rotation = Quaternion.identity;
        o.Actions.PlayerAttack();
        EngineHost.Run(1.1f);
        // Hitting from behind doubles the damage: 60 to 40.
        Assert.Equal(40, prey.LS.CurrentHealth);
        Assert.NotNull(GameObject.Find("StealthAttackLabel(Clone)"));
        Assert.NotNull(Sound("sneak_attack"));

        // The prey is made peaceful again and turned 90 degrees, so the player is at its side and
        // the hit is plain, 40 to 30.
        prey.MakePeaceful();
        EngineHost.Frame();
        prey.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
        o.Actions.PlayerAttack();
        EngineHost.Run(1.1f);
        Assert.Equal(30, prey.LS.CurrentHealth);
    }

    [Fact]
    public void PreyNoticesThePlayerInSenseDistanceAndFightsOrFleesUnlessPeaceful()
    {
        var o = new Outing();
        // One prey has no attack and sits ahead, one is made peaceful beside the player, and one
        // is placed far off.
        var timid = o.SpawnPrey(new Vector3(0f, 0f, 8f));
        timid.GetComponent<Stats>().attack = 0;
        var calm = o.SpawnPrey(new Vector3(-4f, 0f, 0f));
        calm.MakePeaceful();
        var far = o.SpawnPrey(new Vector3(60f, 0f, 60f));

        EngineHost.Run(3f);

        // Over three seconds the player loses 5 to 20 health. Meanwhile the prey with no attack
        // runs away past z 20, and neither the far nor the peaceful prey reacts.
        Assert.InRange(o.PlayerHealth.CurrentHealth, 80, 95);
        Assert.Equal(AiState.STATE_FLEEING, timid.State);
        Assert.True(timid.transform.position.z > 20f);
        Assert.Equal(AiState.STATE_WANDERING, far.State);
        Assert.Equal(AiState.STATE_WANDERING, calm.State);

        // Any damage takes a peaceful prey out of wandering.
        calm.LS.takeDamage(5);
        EngineHost.Frame();
        Assert.NotEqual(AiState.STATE_WANDERING, calm.State);
        NoErrors();
    }

    [Fact]
    public void LandPreyTurnsBackEnteringWaterAndWaterPreyLeavingIt()
    {
        var o = new Outing();
        var land = o.SpawnPrey(new Vector3(60f, 0f, 0f));
        land.gameObject.AddComponent<LandAnimalWaterSystem>();
        var fish = o.SpawnPrey(new Vector3(-60f, 0f, 0f));
        fish.gameObject.AddComponent<WaterAnimalWaterSystem>();
        // The trigger box starts around the fish. Moving it onto the land prey puts that prey in
        // water and the fish out of it, so each should reverse its horizontal facing.
        var water = new GameObject("Water");
        water.transform.position = fish.transform.position;
        var zone = water.AddComponent<BoxCollider>();
        zone.isTrigger = true;
        zone.size = new Vector3(4f, 4f, 4f);
        water.AddComponent<WatterTrigger>();
        EngineHost.Frame();

        Vector3 landForward = land.transform.forward;
        Vector3 fishForward = fish.transform.forward;
        water.transform.position = land.transform.position;
        EngineHost.Frame();

        Assert.Equal(-landForward.x, land.transform.forward.x, 3);
        Assert.Equal(-landForward.z, land.transform.forward.z, 3);
        Assert.Equal(-fishForward.x, fish.transform.forward.x, 3);
        Assert.Equal(-fishForward.z, fish.transform.forward.z, 3);
        NoErrors();
    }

    [Fact]
    public void DeadPreyRewardsThePlayerCountsTheKillLiesToBeEatenAndIsReplaced()
    {
        var o = new Outing();
        o.Player.STATS.critPercents = -1;
        int kills = RpgData.TotalKilled;
        // The spawner stays inactive until its prefab and count are set, because Unity runs Awake
        // and OnEnable on activation.
        var spawner = Inactive("Spawner");
        spawner.transform.position = new Vector3(100f, 0f, 100f);
        var spawn = spawner.AddComponent<AnimalSpawner>();
        spawn.animalPrefab = o.Prey.gameObject;
        spawn.count = 1;
        spawner.SetActive(true);
        // The spawned copy is the only MobAi other than the outing's prey, and it must stand at
        // ground height 0.
        var prey = Object.FindObjectsOfType<MobAi>().Single(m => m != o.Prey);
        Assert.Equal(0f, prey.transform.position.y, 3);
        prey.transform.position = new Vector3(0f, 0f, 2.5f);
        // The outing's own prey is moved far away so it cannot join the fight.
        o.Prey.transform.position = new Vector3(-100f, 0f, -100f);
        var marker = prey.MapMarker.MarkerImage;

        while (!prey.LS.isDead())
        {
            o.Actions.PlayerAttack();
            EngineHost.Run(1.1f);
        }

        Assert.Equal(2, o.PlayerRpg.CurrentLevel);
        // The kill grants 40 XP: 30 finishes level 1 and the remaining 10 carry into level 2.
        Assert.Equal(40 - 30, o.PlayerRpg.CurrentXp);
        Assert.Equal(kills + 1, RpgData.TotalKilled);
        Assert.NotNull(prey.transform.Find("Spine/EatPreyTrigger(Clone)"));
        Assert.NotNull(GameObject.Find("Blood(Clone)"));
        // Unity's overloaded == treats a destroyed object as null, so the map marker must be gone.
        Assert.True(marker == null);
        Assert.False(o.EnemyHealth.Root.activeSelf);

        EngineHost.SetAxis("Vertical", 1f);
        EngineHost.Run(1f);
        Assert.True(o.EatWindow.Root.activeSelf);
        EngineHost.SetAxis("Vertical", 0f);

        Assert.Equal(2, Object.FindObjectsOfType<MobAi>().Length);
        // Two mobs remain until the spawner's delay has run out, counting the second already spent
        // walking. Then a third appears.
        EngineHost.Run(spawn.spawnAfterTime - 1f);
        Assert.Equal(3, Object.FindObjectsOfType<MobAi>().Length);
        // The body is removed after BodyHider's delay, checked in 0.1 second steps.
        EngineHost.Run(prey.GetComponent<BodyHider>().hideDelay, 0.1f);
        Assert.True(prey == null);
        NoErrors();
    }

    static AudioSource Sound(string clip)
    {
        // Single throws unless exactly one source on the audio manager holds a clip with this
        // name.
        return GameObject.Find("GlobalAudioManager").GetComponents<AudioSource>().Single(s => s.clip != null && s.clip.name == clip);
    }

    [Fact]
    public void PetFollowsTheRunningPlayerAndJoinsItsAttack()
    {
        var o = Alone();
        // The cub is built inactive so every component is present before it wakes.
        var go = Inactive("Cub");
        go.transform.position = new Vector3(4f, 0f, -4f);
        go.AddComponent<Stats>().attack = 7;
        go.AddComponent<LiveSystem>();
        go.AddComponent<AnimalBehaviorTest>();
        go.AddComponent<CharacterController>();
        go.AddComponent<BloodSpawner>().bloodPrefab = o.BloodPrefab;
        go.AddComponent<PetAi>().IsInteractNotFound = true;
        go.SetActive(true);
        // FindPets runs after activation so the player picks up the new cub.
        o.Player.FindPets();

        o.Actions.ToggleRunningState();
        EngineHost.SetAxis("Vertical", 1f);
        EngineHost.Run(3f);
        EngineHost.SetAxis("Vertical", 0f);
        o.Actions.ToggleRunningState();
        // Three seconds of running carries the pet from z -4 to beyond 8.
        Assert.True(go.transform.position.z > 8f);

        o.Player.STATS.critPercents = -1;
        var prey = Still(o.SpawnPrey(Vector3.zero), o.Player.transform.position + new Vector3(0f, 0f, 2.5f));
        // Turning the prey to face the player rules out the from-behind bonus.
        prey.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
        o.Actions.PlayerAttack();
        EngineHost.Run(3f);
        // The player's plain 10 plus the pet's attack of 7 leaves at most 43 of 60.
        Assert.True(prey.LS.CurrentHealth <= 60 - 10 - 7);
        Assert.True(Sound("attack").isPlaying);

        // Silencing everything first means a playing death clip can only come from the pet dying.
        GlobalAudioManager.StopAllSounds();
        go.GetComponent<LiveSystem>().takeDamage(1000);
        Assert.True(Sound("hero_die").isPlaying);
        NoErrors();
    }

    [Fact]
    public void LevelUpRestoresTheAnimalShowsTheLevelAndFreePointsRaiseItsStats()
    {
        var o = Alone();
        var rpg = o.PlayerRpg;
        o.Player.TakeDamage(50);
        o.Player.ReduceMana(50);
        rpg.IncHealthPts();
        rpg.IncXp(30);
        // Without free points, IncHealthPts changes nothing, and 30 XP is not yet enough for level
        // 2.
        Assert.Equal(1, rpg.CurrentLevel);
        Assert.Equal(100, o.PlayerHealth.MaxHealth);

        // The 31st XP point reaches level 2, which refills health and energy and shows the
        // level-up effect, the level label and the paw.
        rpg.IncXp(1);
        Assert.Equal(2, rpg.CurrentLevel);
        Assert.Equal(100, o.PlayerHealth.CurrentHealth);
        Assert.Equal(100, o.Player.CurrentMana());
        Assert.NotNull(o.Player.transform.Find("LevelUp(Clone)"));
        Assert.Equal("2", o.PlayerBar.playerLevelLabel.text);
        Assert.True(o.PlayerBar.Paw.activeSelf);

        // The point gained at level 2 raises max health by 10 to 110. The energy point that
        // follows finds none left, so max energy stays 100.
        rpg.IncHealthPts();
        rpg.IncManaPts();
        Assert.Equal("100/110", o.PlayerBar.playerHpLabel.text);
        Assert.Equal(100, o.Player.MaxMana());
        // Each of these XP gains leads to one more point, spent on energy and then on attack.
        rpg.IncXp(61);
        rpg.IncManaPts();
        rpg.IncXp(101);
        rpg.IncAttackPts();
        Assert.Equal(100 + PlayerConfig.EnergyPerPoint, o.Player.MaxMana());
        Assert.Equal(10 + PlayerConfig.AttackPerPoint, o.Player.GetCurrentAttack());
        NoErrors();
    }

    [Fact]
    public void HudFollowsHealthEnergyAndXpAndBleedsUnderFortyPercent()
    {
        var o = Alone();
        o.Player.TakeDamage(30);
        o.Player.ReduceMana(20);
        // 15 XP fills half of the XP bar at level 1.
        o.PlayerRpg.IncXp(15);

        Assert.Equal("70/100", o.PlayerBar.playerHpLabel.text);
        Assert.Equal(0.7f, o.PlayerBar.playerHpBar.transform.localScale.x, 3);
        Assert.Equal("80/100", o.PlayerBar.playerManaLabel.text);
        Assert.Equal(0.5f, o.XpBar.playerXpBar.transform.localScale.x, 3);
        Assert.Equal("1", o.PlayerBar.playerLevelLabel.text);
        Assert.False(o.BloodHud.Root.activeSelf);

        // 45 more damage leaves 25 of 100, below 40 percent. The overlay alpha is 0.7 × (1 −
        // 0.25/0.4) + 0.2 = 0.4625.
        o.Player.TakeDamage(45);
        Assert.True(o.BloodHud.Root.activeSelf);
        Assert.Equal(0.7f * (1f - 0.25f / 0.4f) + 0.2f, o.BloodHud.BloodImage.color.a, 3);

        // Healing 20 brings health to 45 percent, which is above 40, so the overlay hides.
        o.PlayerHealth.incHealth(20);
        Assert.False(o.BloodHud.Root.activeSelf);
    }
}
