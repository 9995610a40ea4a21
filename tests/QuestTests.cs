/*
 * Drives the quest, badge and button components through scene-shaped setups built from bare
 * GameObjects, then checks their counts, rewards, window states and saved progress. Each fact
 * wires only the parts it needs with small builders (QuestScene, CollectQuests, Badge, QuestPrey).
 * It then acts either through the hunt in Kill, which presses attack and advances engine time, or
 * by calling the register, check-in and claim methods directly. Reward checks snapshot RpgData
 * coins and player XP first and expect the snapshot plus the reward times
 * RpgData.MultyplierCoinsAndExperience, so they hold for any multiplier. Progress that must
 * survive is checked by loading StartSceneIsland, stepping one frame and rebuilding the parts from
 * scratch.
 */
using System.Linq;
using I2.Loc;
using StandIn;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Velnotia;
using Xunit;
using State = QuestController.QuestState;

public class QuestTests : GameTest
{

    /// <summary>
    /// The child is created active, but under an inactive root its Awake and OnEnable wait until
    /// the root is activated, so the builders can assign fields first.
    /// </summary>
    static T Child<T>(GameObject parent, string name) where T : Component
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent.transform);
        return go.AddComponent<T>();
    }

    /// <summary>
    /// ItemCount is kept as text, so the int goes through ToString; the view's counter is later
    /// expected as "progress/ItemCount", e.g. "0/2" for a count of 2.
    /// </summary>
    static SimQuestItem Quest(string item, int count, int xp, int coins)
    {
        return new SimQuestItem { ItemName = item, ItemCount = count.ToString(), RewardXp = xp, RewardCoins = coins };
    }

    // The hunting scene's quest parts: its SimQuestDb, the quest system, the notificator on the open
    // button, and the quest window holding one quest view (slot 0).
    static QuestWindowUIController QuestScene(params SimQuestItem[] quests)
    {
        new GameObject("quests").AddComponent<SimQuestDb>().SceneQuests = quests;
        new GameObject("quest system").AddComponent<SimpleQuestSystem>();

        // The root stays inactive until the animator and the open-button image are assigned, so
        // the notificator's enable code sees them wired; the window below is built the same way.
        GameObject hud = Inactive("quest notificator");
        var notificator = hud.AddComponent<QuestNotificatorUIController>();
        notificator.animator = hud.AddComponent<Animator>();
        notificator.OpenBtnImage = Child<Image>(hud, "open button");
        hud.SetActive(true);

        GameObject windowGo = Inactive("quest window");
        var window = windowGo.AddComponent<QuestWindowUIController>();
        window.Root = windowGo;
        windowGo.AddComponent<ShowableWindow>();
        // The show button sits on the HUD and the close button inside the window; the window-open
        // fact expects each call to show one of them and hide the other.
        window.ShowBtn = Child<Button>(hud, "show");
        window.CloseBtn = Child<Button>(windowGo, "close");
        // Every view field is filled before windowGo is activated, so the window's enable finds a
        // complete view.
        var view = Child<SimleQuestView>(windowGo, "quest view");
        view.claimBtn = new GameObject("claim");
        view.itemCounter = Child<Text>(view.gameObject, "counter");
        view.icon = Child<Image>(view.gameObject, "icon");
        view.xpLabel = Child<Text>(view.gameObject, "xp");
        view.coinsLabel = Child<Text>(view.gameObject, "coins");
        windowGo.SetActive(true);
        return window;
    }

    // The player presses attack until the prey dies, as in a hunt.
    static void Kill(Outing outing, MobAi prey)
    {
        // At most 40 presses, each followed by 1.1 s of engine time (44 s in all); if the prey
        // still lives, the assert fails the fact instead of looping forever.
        for (int i = 0; i < 40 && !prey.LS.isDead(); i++)
        {
            outing.Actions.PlayerAttack();
            EngineHost.Run(1.1f);
        }
        Assert.True(prey.LS.isDead());
    }

    [Fact]
    public void HuntingQuestCountsTheKillShowsClaimAndPaysOnceThenTheNextFollows()
    {
        var outing = new Outing();
        // Two quests in order: the first asks for one Outing.PreyName kill and pays 25 XP and 30
        // coins; the second asks for two deer and must stay untouched by this kill.
        QuestWindowUIController window = QuestScene(Quest(Outing.PreyName, 1, 25, 30), Quest("deer", 2, 10, 10));
        var view = window.GetComponentInChildren<SimleQuestView>();
        // A tutorial controller with no blocks and an inactive tutorial UI are present, and the
        // UI's claim-overlay handler is called just before Claim, as a tap on the claim button
        // would.
        var tutorial = new GameObject("tutorial").AddComponent<TutorialController>();
        tutorial.blocks = new TutorialController.TutorialBlock[0];
        var tutorialUi = Inactive("tutorial ui").AddComponent<GameTutorialUIController>();
        // Clearing recorded analytics means the quests_done check below can only match an event
        // raised from here on.
        AnalyticsHost.Reset();

        Kill(outing, outing.Prey);

        // A finished quest swaps its counter for the claim button, and the notificator's animator
        // is switched on; opening the window switches it off again.
        Assert.True(view.claimBtn.activeSelf && !view.itemCounter.gameObject.activeSelf);
        Assert.True(QuestNotificatorUIController.I.animator.enabled);
        Assert.Contains(AnalyticsHost.Events, e => e.Name == "quests_done");
        // Snapshot before claiming: with a multiplier of 2, for example, the claim must add 60
        // coins and 50 XP.
        int coins = RpgData.CoinsAmount, xp = outing.PlayerRpg.TotalXp, mult = RpgData.MultyplierCoinsAndExperience;

        tutorialUi.OnClaimBtnOverlay();
        view.Claim();

        Assert.Equal(coins + 30 * mult, RpgData.CoinsAmount);
        Assert.Equal(xp + 25 * mult, outing.PlayerRpg.TotalXp);
        // After paying, the view moves to the second quest (two deer), so the counter reads 0/2
        // and the claim button hides again.
        Assert.Equal("0/2", view.itemCounter.text);
        Assert.False(view.claimBtn.activeSelf);
        NoErrors();
    }

    [Fact]
    public void QuestWindowOpensAndClosesAndOpeningStopsTheBlink()
    {
        QuestWindowUIController window = QuestScene(Quest("deer", 1, 10, 10));
        var notificator = QuestNotificatorUIController.I;

        // The quest asks for one deer, so this single registration completes it and starts the
        // notificator's animator.
        SimpleQuestSystem.Instance.RegisterItem(new ItemName { name = "deer" });
        Assert.True(notificator.animator.enabled);
        window.Open();

        Assert.False(notificator.animator.enabled);
        Assert.True(window.CloseBtn.gameObject.activeSelf && !window.ShowBtn.gameObject.activeSelf);
        window.Close();
        Assert.True(window.ShowBtn.gameObject.activeSelf && !window.CloseBtn.gameObject.activeSelf);
        // After an open followed by a close, both animator flags are expected set.
        Assert.True(window.GetComponent<Animator>().GetBool("IsShown") && window.GetComponent<Animator>().GetBool("IsHidden"));
        NoErrors();
    }

    [Fact]
    public void HuntingQuestCountsOnlyAskedItemsRefusesEarlyClaimsAndKeepsItsStateAcrossLoads()
    {
        SimQuestItem[] quests = { Quest("deer", 2, 10, 10), Quest("hare", 1, 5, 5) };
        SimleQuestView view = QuestScene(quests).GetComponentInChildren<SimleQuestView>();
        var deer = new ItemName { name = "deer" };
        int coins = RpgData.CoinsAmount;

        // The hare is not counted while the deer quest is current, even though the next quest asks
        // for one: GetItemCount("hare") stays 0.
        SimpleQuestSystem.Instance.RegisterItem(new ItemName { name = "hare" });
        SimpleQuestSystem.Instance.RegisterItem(deer);
        // With 1 of 2 deer, Claim pays nothing and coins stay at the snapshot.
        view.Claim();
        Assert.Equal(0, SimpleQuestSystem.Instance.GetItemCount("hare"));
        Assert.Equal(coins, RpgData.CoinsAmount);
        // Three deer are registered in all, but the count is expected to stop at the asked 2.
        SimpleQuestSystem.Instance.RegisterItem(deer);
        SimpleQuestSystem.Instance.RegisterItem(deer);
        Assert.Equal(2, SimpleQuestSystem.Instance.GetItemCount("deer"));

        // Loading the start scene and stepping a frame drops the scene objects; the rebuilt scene
        // must restore the completed deer quest from saved state, so its claim button shows at
        // once.
        SceneManager.LoadScene("StartSceneIsland");
        EngineHost.Frame();
        new Outing();
        view = QuestScene(quests).GetComponentInChildren<SimleQuestView>();
        Assert.True(view.claimBtn.activeSelf);
        // Claiming pays the deer quest's 10 coins times the multiplier and moves to the hare
        // quest, so the counter reads 0/1 and the coins label shows its 5.
        view.Claim();

        Assert.Equal("0/1", view.itemCounter.text);
        Assert.Equal("5", view.coinsLabel.text);
        Assert.Equal(coins + 10 * RpgData.MultyplierCoinsAndExperience, RpgData.CoinsAmount);
        NoErrors();
    }

    static QuestController CollectQuests()
    {
        // The three models are assigned while the controller's object is inactive; on activation
        // only the current quest's model is expected active, model 1 for quest_1.
        GameObject go = Inactive("quest controller");
        var quests = go.AddComponent<QuestController>();
        quests.questsModels = new[] { new GameObject("model 1"), new GameObject("model 2"), new GameObject("model 3") };
        go.SetActive(true);
        return quests;
    }

    static MobAi QuestPrey(MobAi prey, string item)
    {
        // The prey must already carry a QuestItem, since GetComponent returns null otherwise; it
        // is relabelled with the given item, and a QuestChanger is added so its death advances the
        // quests.
        prey.GetComponent<QuestItem>().name = new ItemName { name = item };
        prey.gameObject.AddComponent<QuestChanger>();
        return prey;
    }

    [Fact]
    public void CollectQuestCountsKillsCompletesPaysAndQuestChangerOpensTheNextAfterFiveSeconds()
    {
        var outing = new Outing();
        QuestController quests = CollectQuests();
        Assert.True(quests.questsModels[0].activeSelf && !quests.questsModels[1].activeSelf);

        // One rabbit counts 1 and quest_1 stays active, so it asks for more than one rabbit; the
        // second kill below completes it.
        Kill(outing, QuestPrey(outing.Prey, "rabbit"));
        Assert.Equal(1, quests.GetOBjectCount("quest_1", "rabbit"));
        Assert.Equal(State.QUEST_ACTIVE, quests.GetCurrentQuestState());
        int coins = RpgData.CoinsAmount, xp = outing.PlayerRpg.TotalXp, mult = RpgData.MultyplierCoinsAndExperience;

        Kill(outing, QuestPrey(outing.SpawnPrey(new Vector3(0f, 0f, 2f)), "rabbit"));
        // The first body is removed during the wait; the switch still ends.
        UnityEngine.Object.Destroy(outing.Prey.gameObject);

        // The completing kill closes quest_1, makes quest_2 available and pays at once, before any
        // wait: 100 coins and 40 + 50 XP, each times the multiplier.
        Assert.Equal(State.QUEST_CLOSED, quests.GetQuestState("quest_1"));
        Assert.Equal(State.QUEST_AVAILABLE, quests.GetQuestState("quest_2"));
        Assert.Equal(coins + 100 * mult, RpgData.CoinsAmount);
        Assert.Equal(xp + (40 + 50) * mult, outing.PlayerRpg.TotalXp);
        // QuestChanger waits five seconds, so 5.1 s of engine time passes it; quest_2 is then
        // active, its items are deer and rabbit, and only model 2 is shown.
        EngineHost.Run(5.1f);
        Assert.Equal(State.QUEST_ACTIVE, quests.GetCurrentQuestState());
        Assert.Equal("quest_2_name", QuestController.CurrentQuestName);
        Assert.Equal(new[] { "deer", "rabbit" }, quests.GetCurrentQuestItems().Select(i => i.itemName.name));
        Assert.True(quests.questsModels[1].activeSelf && !quests.questsModels[0].activeSelf);

        // The last quest, as saved: once it is passed no model is shown and the next start logs no error.
        PlayerPrefs.SetInt("velnotia_quest_index_", 2);
        // With the saved index 2 and the state set active again, the boar kill finishes the last
        // quest; after the wait it pays 200 coins times the multiplier and hides every model.
        quests.SetCurrentQuestState(State.QUEST_ACTIVE);
        coins = RpgData.CoinsAmount;
        Kill(outing, QuestPrey(outing.SpawnPrey(new Vector3(0f, 0f, 1.5f)), "boar"));
        EngineHost.Run(5.1f);
        Assert.Equal(coins + 200 * mult, RpgData.CoinsAmount);
        Assert.DoesNotContain(quests.questsModels, m => m.activeSelf);
        // A reload and a freshly built controller must also show no model once the list is passed.
        SceneManager.LoadScene("StartSceneIsland");
        EngineHost.Frame();
        Assert.DoesNotContain(CollectQuests().questsModels, m => m.activeSelf);
        NoErrors();
    }

    [Fact]
    public void CollectQuestCountsOnlyItsItemsWhileActiveAndKeepsThemAcrossLoads()
    {
        QuestController quests = CollectQuests();
        var rabbit = new ItemName { name = "rabbit" };

        // A deer is not an item of quest_1, so only the rabbit is stored: after the reload the
        // counts read (0, 1).
        quests.CheckInItem(new ItemName { name = "deer" });
        quests.CheckInItem(rabbit);
        SceneManager.LoadScene("StartSceneIsland");
        EngineHost.Frame();
        quests = CollectQuests();
        Assert.Equal((0, 1), (quests.GetOBjectCount("quest_1", "deer"), quests.GetOBjectCount("quest_1", "rabbit")));
        // Two more rabbits make three check-ins, yet the count is expected at 2 and quest_1
        // completed.
        quests.CheckInItem(rabbit);
        quests.CheckInItem(rabbit);

        Assert.Equal(State.QUEST_COMPLETED, quests.GetQuestState("quest_1"));
        Assert.Equal(2, quests.GetOBjectCount("quest_1", "rabbit"));
        NoErrors();
        // Index 3 is past the three quests (0 to 2), so the lookup returns null and logs an
        // out-of-bounds error; NoErrors is checked before this call for that reason.
        Assert.Null(quests.GetQuestNameByIndex(3));
        Assert.Contains(EngineHost.Logs, l => l.Type == LogType.Error && l.Message.Contains("out of bounds"));
    }

    static AchivmentsButtonController Badge(GameObject panel, MissionType type)
    {
        // The badge is built inactive and parented under the panel before activation, so its
        // enable code sees missionType and the panel.
        GameObject go = Inactive(type.ToString());
        go.AddComponent<Image>();
        go.AddComponent<AchivmentsButtonController>().missionType = type;
        go.transform.SetParent(panel.transform);
        go.SetActive(true);
        return go.GetComponent<AchivmentsButtonController>();
    }

    [Fact]
    public void FirstKillCompletesItsBadgeOnceAndTheBadgeButtonsShowIt()
    {
        var outing = new Outing();
        new GameObject("badges").AddComponent<BadgesController>();
        GameObject panelGo = Inactive("achievements");
        var panel = panelGo.AddComponent<AchivmentController>();
        // Each text field gets a Localize on its own object with a Text beside it, so the panel's
        // chosen term can be read back from Localize.
        System.Func<string, Text> term = n => Child<Localize>(panelGo, n).gameObject.AddComponent<Text>();
        (panel.Title, panel.Description, panel.DoneOrNot) = (term("title"), term("description"), term("done"));
        (panel.RewardXp, panel.RewardCoins) = (Child<Text>(panelGo, "xp"), Child<Text>(panelGo, "coins"));
        panel.DoneOrNotRoot = panel.DoneOrNot.gameObject;
        panel.Image = Child<Image>(panelGo, "image");
        panelGo.SetActive(true);
        AchivmentsButtonController first = Badge(panelGo, MissionType.KILLED_FIRST);
        AchivmentsButtonController top = Badge(panelGo, MissionType.REACHED_100);
        // A badge not yet completed is drawn at alpha 0.3.
        Assert.Equal(0.3f, first.GetComponent<Image>().color.a, 3);
        int coins = RpgData.CoinsAmount, xp = outing.PlayerRpg.TotalXp, mult = RpgData.MultyplierCoinsAndExperience;

        Kill(outing, outing.Prey);
        // Besides the kill, the kill count is raised directly through RpgData.AddKilled with the
        // prey's item name.
        RpgData.AddKilled(new ItemName { name = Outing.PreyName });

        Assert.True(BadgesController.Instance.IsCompleted(MissionType.KILLED_FIRST));
        Assert.Equal(coins + 100 * mult, RpgData.CoinsAmount);
        Assert.Equal(xp + (40 + 50) * mult, outing.PlayerRpg.TotalXp);
        // Toggling the panel off and on re-runs the buttons' enable handlers; afterwards the
        // completed badge is opaque (alpha 1) and REACHED_100 stays at 0.3.
        panelGo.SetActive(false);
        panelGo.SetActive(true);
        Assert.Equal(1f, first.GetComponent<Image>().color.a, 3);
        Assert.Equal(0.3f, top.GetComponent<Image>().color.a, 3);
        // Clicking a badge fills the panel: the first-kill title term, its 100-coin reward and a
        // visible done marker; clicking an unfinished badge hides the marker.
        first.GetComponent<Button>().OnPointerClick(null);
        Assert.Equal("badge_killed_first_title", panel.Title.GetComponent<Localize>().Term);
        Assert.Equal("100", panel.RewardCoins.text);
        Assert.True(panel.DoneOrNotRoot.activeSelf);
        top.GetComponent<Button>().OnPointerClick(null);
        Assert.False(panel.DoneOrNotRoot.activeSelf);
        NoErrors();
    }

    [Fact]
    public void EachBadgeWaitsForItsOwnTerm()
    {
        var outing = new Outing();
        var badges = new GameObject("badges").AddComponent<BadgesController>();
        int coins = RpgData.CoinsAmount;

        // Every condition is set one short: 19 kills, tutorial not done, and 2000 XP, which stays
        // below level 50; this step may pay only one 100-coin reward.
        RpgData.TotalKilled = 19;
        RpgData.Tutorial = false;
        outing.PlayerRpg.IncXp(2000);
        Assert.False(badges.IsCompleted(MissionType.KILLED_20) || badges.IsCompleted(MissionType.TUTORIAL));
        Assert.False(badges.IsCompleted(MissionType.REACHED_50) || RpgData.IsAlreadyReached50Lvl);
        Assert.False(badges.IsCompletedKiled(20));
        Assert.Equal(coins + 100 * RpgData.MultyplierCoinsAndExperience, RpgData.CoinsAmount);

        // Then every condition is met: the 20th kill, tutorial done, 10000 more XP (landing
        // between levels 50 and 99) and two home elements; counted from the snapshot, five rewards
        // of 100 coins times the multiplier are expected, with REACHED_100 still open.
        RpgData.TotalKilled = 20;
        RpgData.Tutorial = true;
        outing.PlayerRpg.IncXp(10000);
        RpgData.OpenHomeElement(HomeItemType.ISLAND_DECOR_LAGUNA);
        RpgData.OpenHomeElement(HomeItemType.ISLAND_FISH_NET);

        Assert.True(outing.PlayerRpg.CurrentLevel >= 50 && outing.PlayerRpg.CurrentLevel < 100);
        Assert.True(badges.IsCompleted(MissionType.REACHED_50) && RpgData.IsAlreadyReached50Lvl);
        Assert.False(badges.IsCompleted(MissionType.REACHED_100) || RpgData.IsAlreadyReached100Lvl);
        Assert.True(badges.IsCompleted(MissionType.KILLED_20) && badges.IsCompletedKiled(20));
        Assert.True(badges.IsCompleted(MissionType.TUTORIAL) && badges.IsCompleted(MissionType.OPEN_LAGUNA));
        Assert.Equal(coins + 5 * 100 * RpgData.MultyplierCoinsAndExperience, RpgData.CoinsAmount);
        NoErrors();
    }

    [Fact]
    public void RegularButtonInvokesItsEventOncePerClickAfterBeingEnabledAgain()
    {
        int clicks = 0;
        var button = new GameObject("button").AddComponent<RegularButton>();
        button.OnClick = new UnityEngine.Events.UnityEvent();
        button.OnClick.AddListener(() => clicks++);

        // Disabling and enabling the object again must not hook the click twice: one click gives
        // exactly one invocation.
        button.gameObject.SetActive(false);
        button.gameObject.SetActive(true);
        button.GetComponent<Button>().OnPointerClick(null);

        Assert.Equal(1, clicks);
    }
}
