/*
 * Exercises the home island, its cut scenes and the tutorials by building each scene's objects by
 * hand. Child and Add create children, Zone makes an inactive 3 m trigger box, and Walk teleports
 * the player into a zone and runs two frames. Objects are wired while inactive and activated
 * together, then driven through button methods, RpgData save calls and EngineHost time steps.
 * Results are read from active flags, Localize terms, texts, saved data, logs and GUI labels.
 * Static events a test subscribes to are removed again before it ends, because statics outlive the
 * per-test reset.
 */
using System;
using System.Linq;
using I2.Loc;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Velnotia;
using Xunit;

// The home island decor shop, the cut-scene dialogs and the tutorials, driven as their scenes and the player do.
public class HomeTests : GameTest
{
    [Fact]
    public void DecorShopSelectsShowsPreviewsAndBuysTheItem()
    {
        var o = new Outing();
        new GameObject("Badges").AddComponent<BadgesController>();
        var canvas = Inactive("Canvas");
        // The canvas's UILinkSaver lists what the preview hides. Hud is the entry checked later,
        // when the preview is open.
        canvas.AddComponent<CanvasController>().GetComponent<UILinkSaver>().notInPreview = new[] { Child(canvas, "Hud"), null };
        // Title and Description carry Localize components so the test can read which term was set.
        // InfoBtn and PreviewButton live on the canvas and start hidden.
        var info = Inactive("Info").AddComponent<InfoAboutBuyaleController>();
        info.Root = Child(info.gameObject, "Root", false);
        info.Photo = Child(info.Root, "Photo").AddComponent<Image>();
        info.Title = Add<Localize>(info.Root, "Title").gameObject.AddComponent<Text>();
        info.Description = Add<Localize>(info.Root, "Desc").gameObject.AddComponent<Text>();
        info.Price = Child(info.Root, "Price").AddComponent<Text>();
        info.InfoBtn = Child(canvas, "InfoBtn", false);
        info.PreviewButton = Child(canvas, "ClosePreviewBtn", false);
        var money = Inactive("OutOfMoney").AddComponent<OutOfMoneyUIController>();
        money.Root = Child(money.gameObject, "Root", false);
        var model = new GameObject("Laguna");
        // The price is one coin more than the player owns, so the first Buy must fail for lack of
        // money.
        int price = RpgData.CoinsAmount + 1;
        var shop = Inactive("Shop").AddComponent<BuyableObjectsController>();
        var photo = Sprite.Create(new Texture2D(1, 1), new Rect(0f, 0f, 1f, 1f), Vector2.zero);
        shop.elements = new[] { new BuyableObjectsController.ElementToBuy { type = HomeItemType.ISLAND_DECOR_LAGUNA, model = model, photo = photo, nameKey = "laguna", descriptionKey = "laguna_desc", price = price } };
        var zone = Zone("BuyZone", new Vector3(30f, 0f, 0f)).AddComponent<ElementToBuyTrigger>();
        zone.itemType = HomeItemType.ISLAND_DECOR_LAGUNA;
        zone.elementToBuy = model;
        zone.elementIcon = Child(zone.gameObject, "Icon");
        // Everything is activated only after all fields are wired, in a single pass.
        foreach (var c in new Component[] { canvas.transform, info, money, shop, zone }) c.gameObject.SetActive(true);
        EngineHost.Frame();
        // The model starts active as a plain object. After one frame it must be hidden, because
        // the lagoon isn't bought yet.
        Assert.False(model.activeSelf);

        // Standing in the buy zone makes this model the shop's current one, shows the info button
        // and hides the zone's icon.
        Walk(o, zone.gameObject);
        Assert.Same(model, shop.CurrentModelObject);
        Assert.True(info.InfoBtn.activeSelf && !zone.elementIcon.activeSelf);
        info.Open();
        // The info window shows the element's keys as Localize terms and the price as plain text.
        Assert.Equal(("laguna", "laguna_desc", price.ToString()), (info.Title.GetComponent<Localize>().Term, info.Description.GetComponent<Localize>().Term, info.Price.text));
        Assert.Same(photo, info.Photo.sprite);
        Assert.False(info.PreviewButton.activeSelf);
        // Preview shows the model and the close-preview button and hides Hud. ClosePreview hides
        // the model and the button again.
        info.Preview();
        Assert.True(model.activeSelf && info.PreviewButton.activeSelf && !canvas.transform.Find("Hud").gameObject.activeSelf);
        info.ClosePreview();
        Assert.False(model.activeSelf || info.PreviewButton.activeSelf);

        int coins = RpgData.CoinsAmount, bought = 0;
        // Short of money, Buy opens the out-of-money window and changes neither the coins, the
        // unlock nor the model.
        info.Buy();
        Assert.True(money.Root.activeSelf);
        Assert.Equal(coins, RpgData.CoinsAmount);
        Assert.False(RpgData.IsHomeElementUnlocked(HomeItemType.ISLAND_DECOR_LAGUNA) || model.activeSelf);

        // After adding exactly the price, Buy succeeds. For example, with 40 coins the price is
        // 41; adding it makes 81, and Buy leaves 40 plus the OPEN_LAGUNA badge coins times the
        // multiplier.
        RpgData.AddCoins(price);
        coins = RpgData.CoinsAmount;
        Action<HomeItemType> onBought = t => bought++;
        // The handler is removed right after Buy because the static event outlives this test. The
        // count proves the event fired once.
        RpgData.OnHomeItemBought += onBought;
        info.Buy();
        RpgData.OnHomeItemBought -= onBought;
        int badgeCoins = BadgeConfig.Data.Find(b => b.type == MissionType.OPEN_LAGUNA).coins * RpgData.MultyplierCoinsAndExperience;
        Assert.Equal(coins - price + badgeCoins, RpgData.CoinsAmount);
        Assert.True(RpgData.IsHomeElementUnlocked(HomeItemType.ISLAND_DECOR_LAGUNA) && BadgesController.Instance.IsCompleted(MissionType.OPEN_LAGUNA));
        Assert.Equal(1, bought);
        // The purchase logs an analytics event named after the item type.
        Assert.Contains(AnalyticsHost.Events, e => e.Name == "ISLAND_DECOR_LAGUNA");
        Assert.True(model.activeSelf);
        // After buying, the zone, the info window and its button are all hidden.
        Assert.False(zone.gameObject.activeSelf || info.Root.activeSelf || info.InfoBtn.activeSelf);
        // One more frame runs so that errors raised in the frame after the purchase are also
        // caught by NoErrors.
        EngineHost.Frame();
        NoErrors();
    }

    [Fact]
    public void BoughtItemsOpenTheirPlacesTheStatueAndTheLagoon()
    {
        var o = new Outing();
        new GameObject("Badges").AddComponent<BadgesController>();
        var drink = Inactive("Drink").AddComponent<DrinkUIController>();
        drink.Root = Child(drink.gameObject, "Root", false);
        // The home lagoon water sits at (-30, 0, 0) and stays inactive, together with the drink
        // window and two destinations, until the loop activates them.
        var water = Zone("Lagoon", new Vector3(-30f, 0f, 0f));
        water.AddComponent<WatterTrigger>().IsHomeLocation = true;
        Destination laguna = Place(HomeItemType.ISLAND_DECOR_LAGUNA), rock = Place(HomeItemType.ISLAND_ROCK_ISLAND);
        foreach (var go in new[] { drink.gameObject, water, laguna.gameObject, rock.gameObject }) go.SetActive(true);
        int attack = o.Player.GetCurrentAttack();
        // Before the lagoon is bought, home water offers no drink.
        Walk(o, water);
        Assert.False(drink.Root.activeSelf);
        // Moving to (0, 0, -30) takes the player out of the water, so the later Walk is a fresh
        // entry.
        o.Player.transform.position = new Vector3(0f, 0f, -30f);
        EngineHost.Frame();

        RpgData.OpenHomeElement(HomeItemType.ISLAND_DECOR_LAGUNA);
        RpgData.OpenHomeElement(HomeItemType.ISLAND_STATUE_OF_MASTER_CHEE);
        // Only the destination whose item was opened turns Reachable. The rock island was never
        // opened and stays Unreachable.
        Assert.Equal((Destination.Type.Reachable, Destination.Type.Unreachable), (laguna.type, rock.type));
        // Opening the statue raises the player's attack by exactly MasterCheeAttackInc.
        Assert.Equal(attack + PlayerConfig.MasterCheeAttackInc, o.Player.GetCurrentAttack());
        Walk(o, water);
        Assert.True(drink.Root.activeSelf);
        // A buy trigger created after the purchase must deactivate itself within one frame of
        // being activated.
        var later = Zone("BoughtZone", Vector3.zero).AddComponent<ElementToBuyTrigger>();
        later.gameObject.SetActive(true);
        EngineHost.Frame();
        Assert.False(later.gameObject.activeSelf);
        NoErrors();
    }

    [Fact]
    public void HomeCutScenesIntroduceTheHomeOnceThenTellOfPurchasesAndTheNewLocation()
    {
        // FindMate is set before the controllers wake. The test then expects the breeding intro to
        // follow the home intro.
        RpgData.FindMate = true;
        var view = Cutscenes();
        var home = HomeCutScenes();
        var o = new Outing();
        // HomeIntro starts within 0.6 s, and BreedIntro follows once HomeIntro's phrase has run.
        EngineHost.Run(0.6f);
        Assert.Equal("HomeIntro", view.Phrase.text);
        EngineHost.Run(3.1f);
        Assert.Equal("BreedIntro", view.Phrase.text);
        // Opening the statue brings up StatueInfo after about a second.
        RpgData.OpenHomeElement(HomeItemType.ISLAND_STATUE_OF_MASTER_CHEE);
        EngineHost.Run(1.05f);
        Assert.Equal("StatueInfo", view.Phrase.text);
        while (o.PlayerRpg.CurrentLevel < Velnotia.Config.GameConfig.MinDlcLevel) o.PlayerRpg.IncXp(10);
        EngineHost.Run(1.05f);
        Assert.Equal("LocationInfo", view.Phrase.text);

        // A new controller built after the intros have played shows nothing for 4 s, so the intros
        // play only once. The last frame lets the destroy finish before NoErrors.
        UnityEngine.Object.Destroy(home.gameObject);
        home = HomeCutScenes();
        EngineHost.Run(4f);
        Assert.False(view.Root.activeSelf);
        UnityEngine.Object.Destroy(home.gameObject);
        EngineHost.Frame();
        NoErrors();
    }

    [Fact]
    public void CutSceneDialogPlaysPhraseByPhraseBetweenItsEvents()
    {
        var view = Cutscenes();
        int started = 0, ended = 0;
        CutSceneController.OnDialogStarted += () => started++;
        CutSceneController.OnDialogEnded += () => ended++;
        // A null dialog is ignored and raises no started event.
        CutSceneController.I.ShowDialog(null);
        EngineHost.Frame();
        Assert.Equal(0, started);
        // Each of the two phrases shows for about a second. After 1.05 s the second phrase is up
        // and the dialog hasn't ended; after another 1.05 s it ends, the view hides and IsPlaying
        // turns false.
        CutSceneController.I.ShowDialog(new CutSceneDialog { phrases = new[] { P("one", CutsceneCharacter.Crow), P("two", CutsceneCharacter.Yara) } });
        EngineHost.Frame();
        Assert.Equal((1, "one", "Crow"), (started, view.Phrase.text, view.Name.text));
        EngineHost.Run(1.05f);
        Assert.Equal(("two", "Yara", 0), (view.Phrase.text, view.Name.text, ended));
        EngineHost.Run(1.05f);
        Assert.True(ended == 1 && !view.Root.activeSelf && !CutSceneController.I.IsPlaying);
        // The static events are cleared so these counters don't receive calls from later tests.
        CutSceneController.OnDialogStarted = CutSceneController.OnDialogEnded = null;
    }

    [Fact]
    public void DialogControllerShowsTheShippedDialogPhraseByPhrase()
    {
        // Uses the dialog stored under the id intro, while an unknown id shows nothing. NextPhrase
        // advances one phrase, and going past the last one ends the dialog and reports its id.
        var dialogs = new GameObject("Dialogs").AddComponent<DialogController>();
        var view = View();
        string started = null, ended = null;
        dialogs.OnDialogStarted = id => started = id;
        dialogs.OnDialogEnded = id => ended = id;
        dialogs.ShowDialog("missing", view);
        Assert.False(dialogs.DialogActive);
        dialogs.ShowDialog("intro", view);
        Assert.Equal(("intro", "dialog_intro_1", "Crow"), (started, view.Phrase.text, view.Name.text));
        dialogs.NextPhrase();
        Assert.Equal(("dialog_intro_2", "Player", true), (view.Phrase.text, view.Name.text, dialogs.DialogActive));
        dialogs.NextPhrase();
        Assert.Equal(("intro", false), (ended, dialogs.DialogActive));
    }

    [Fact]
    public void IslandTutorialMovesOnBlockByBlockToItsEnd()
    {
        var o = new Outing();
        var view = Cutscenes();
        var quests = Inactive("Quests").AddComponent<QuestWindowUIController>();
        quests.Root = Add<ShowableWindow>(quests.gameObject, "Root").gameObject;
        quests.ShowBtn = Add<Button>(quests.gameObject, "Show");
        quests.CloseBtn = Add<Button>(quests.gameObject, "Close");
        var ui = Inactive("TutorialUI").AddComponent<GameTutorialUIController>();
        ui.RootDescriptionWindow = Child(ui.gameObject, "Description", false);
        ui.Description = ui.RootDescriptionWindow.AddComponent<Localize>();
        ui.TakeToDesertButton = Child(ui.gameObject, "ToDesert", false);
        ui.ShowQuestsBtn = Child(ui.gameObject, "ShowQuests");
        ui.Joystick = o.Joystick;
        ui.enemy = o.Prey;
        // Two elements, keyed Joystick and Attack, each with hidden Element and Overlay objects
        // and a hint term.
        ui.tutorialElements = new[] { Element(ui.gameObject, "Joystick", "tut_move"), Element(ui.gameObject, "Attack", "tut_attack") };
        var attackZone = Zone("AttackTrigger", new Vector3(0f, 0f, -30f));
        attackZone.AddComponent<AttackTriggerTutorialController>();
        var nameWindow = Inactive("Name").AddComponent<NameTutorialController>();
        nameWindow.Root = Child(nameWindow.gameObject, "Root", false);
        nameWindow.name = Add<Text>(nameWindow.Root, "Input");
        nameWindow.notificator = Add<Animator>(nameWindow.gameObject, "Notice", false).gameObject;
        var tutorial = Inactive("Tutorial").AddComponent<TutorialController>();
        // The four blocks run in order: a welcome dialog then the joystick hint; activating the
        // attack zone; the attack hint; then opening the name window.
        tutorial.blocks = new[]
        {
            new TutorialController.TutorialBlock { dialog = new CutSceneDialog { phrases = new[] { P("Welcome", CutsceneCharacter.Crow) } }, elementKey = "Joystick" },
            new TutorialController.TutorialBlock { objectsToActivate = new[] { attackZone } },
            new TutorialController.TutorialBlock { elementKey = "Attack " },
            new TutorialController.TutorialBlock { objectsToActivate = new[] { nameWindow.Root } },
        };
        foreach (Component c in new Component[] { quests, ui, nameWindow, tutorial }) c.gameObject.SetActive(true);

        // While the welcome dialog plays, the joystick and the prey are hidden.
        EngineHost.Run(0.1f);
        Assert.Equal("Welcome", view.Phrase.text);
        Assert.False(o.Joystick.gameObject.activeSelf || o.Prey.gameObject.activeSelf);
        // After the dialog, the joystick returns with its overlay and its hint term. Tapping the
        // overlay closes it.
        EngineHost.Run(2.3f);
        Assert.True(o.Joystick.gameObject.activeSelf && ui.tutorialElements[0].Overlay.activeSelf);
        Assert.Equal("tut_move", ui.Description.Term);
        ui.OnJoystickBtnOverlay();
        Assert.False(ui.tutorialElements[0].Overlay.activeSelf);
        EngineHost.Frame();
        // Reaching the attack zone hides the zone and the joystick and shows the quests button.
        Walk(o, attackZone);
        Assert.False(attackZone.activeSelf || o.Joystick.gameObject.activeSelf);
        Assert.True(ui.ShowQuestsBtn.activeSelf);
        EngineHost.Run(1.3f);
        Assert.True(ui.tutorialElements[1].Overlay.activeSelf);
        // Tapping the attack overlay brings back the prey and the joystick. Killing the prey hides
        // the quests show button and opens the name window.
        ui.OnAttackBtnOverlay();
        Assert.True(o.Prey.gameObject.activeSelf && o.Joystick.gameObject.activeSelf);
        o.Prey.LS.takeDamage(1000);
        EngineHost.Frame();
        Assert.False(quests.ShowBtn.gameObject.activeSelf);
        Assert.True(nameWindow.Root.activeSelf);

        // Before a name is typed, OK only flashes the notice, which is gone within 1.6 s, and the
        // tutorial does not end.
        nameWindow.OnOkBtnAction();
        Assert.True(nameWindow.notificator.activeSelf && nameWindow.Root.activeSelf);
        EngineHost.Run(1.6f);
        Assert.False(nameWindow.notificator.activeSelf || RpgData.IsGameTutorialEnded);
        // With a name typed, OK saves it, closes the window, ends the tutorial and shows the
        // button to the desert.
        nameWindow.name.text = "Rex";
        nameWindow.OnOkBtnAction();
        Assert.Equal("Rex", RpgData.PlayerName);
        Assert.True(!nameWindow.Root.activeSelf && RpgData.IsGameTutorialEnded && ui.TakeToDesertButton.activeSelf);
        NoErrors();
    }

    [Fact]
    public void SexWindowAndTogglesSetThePlayersSex()
    {
        var window = Inactive("Sex").AddComponent<SexTutorialController>();
        window.Root = Child(window.gameObject, "Root");
        window.gameObject.SetActive(true);
        // The window's buttons set the saved sex and close the window.
        window.OnGirlPressed();
        Assert.False(RpgData.IsPlayerBoy || window.Root.activeSelf);
        window.OnBoyPressed();
        Assert.True(RpgData.IsPlayerBoy);

        // The toggles are created as boy off and girl on. After a frame, the sex of the toggle
        // that is on is saved.
        Toggle boy = SexToggle(Sex.Boy, false), girl = SexToggle(Sex.Girl, true);
        EngineHost.Frame();
        Assert.False(RpgData.IsPlayerBoy);
        // Switching the toggles updates the sex at once and restyles both: the one that is on gets
        // scale 1 and its Active colour, the other gets 0.9 and InActive.
        girl.isOn = false;
        boy.isOn = true;
        Assert.True(RpgData.IsPlayerBoy);
        Assert.Equal((1f, 0.9f), (boy.transform.localScale.x, girl.transform.localScale.x));
        Assert.Equal((Color.green, Color.gray), (boy.GetComponent<Image>().color, girl.GetComponent<Image>().color));

        // At a scene start only the toggle that is on decides, whichever starts last.
        SexToggle(Sex.Boy, true);
        SexToggle(Sex.Girl, false);
        EngineHost.Frame();
        Assert.True(RpgData.IsPlayerBoy);
    }

    [Fact]
    public void HomeTutorialStepsThroughItsTipsOnceAMateIsFound()
    {
        // Without a mate found, the home tutorial shows nothing after 1.3 s.
        Assert.False(Shown(HomeTutorial()));

        RpgData.FindMate = true;
        var tutorial = HomeTutorial();
        // With FindMate set, the first element shows, the overlay image is enabled and the first
        // hint term is set.
        Assert.True(Shown(tutorial) && tutorial.RootOverlay.enabled);
        Assert.Equal("tip_feed", tutorial.Description.Term);
        // Each step moves the overlay to the next element. Stepping past the last element logs the
        // end message.
        tutorial.ShowCurrentAndMoveToNext();
        Assert.True(tutorial.tutorialElements[1].Overlay.activeSelf && !tutorial.tutorialElements[0].Overlay.activeSelf);
        Assert.Equal("tip_cub", tutorial.Description.Term);
        tutorial.ShowCurrentAndMoveToNext();
        Assert.Contains(EngineHost.Logs, l => l.Message == "[GameTutorialUIController] is ENDED");
        // Completing hides the last element, the description and the overlay, and saves
        // RpgData.Tutorial, so a tutorial built later stays hidden.
        tutorial.CompleteHomeTutorial();
        Assert.False(tutorial.tutorialElements[1].Element.activeSelf || tutorial.RootDescriptionWindow.activeSelf || tutorial.RootOverlay.enabled);
        Assert.True(RpgData.Tutorial);

        Assert.False(Shown(HomeTutorial()));
        NoErrors();
    }

    [Fact]
    public void TipsRotateAcrossStarts()
    {
        // Four starts in a row, each recording its tip term plus the number of active tip objects.
        // The result a1, b1, c1, a1 means each start shows the next tip with only its own object
        // active, wrapping around after the third.
        var shown = Enumerable.Range(0, 4).Select(i =>
        {
            var tips = Inactive("Tips").AddComponent<TipsController>();
            tips.TipText = tips.gameObject.AddComponent<Localize>();
            tips.Tips = new[] { "a", "b", "c" }.Select(k => new TipsController.Tip { TipTextKey = k, TipObject = Child(tips.gameObject, k, false) }).ToArray();
            tips.gameObject.SetActive(true);
            EngineHost.Frame();
            UnityEngine.Object.Destroy(tips.gameObject);
            return tips.TipText.Term + tips.Tips.Count(t => t.TipObject.activeSelf);
        });
        Assert.Equal(new[] { "a1", "b1", "c1", "a1" }, shown.ToArray());
    }

    [Fact]
    public void ControlsTutorialShowsEachHintOnce()
    {
        // The player is tagged Player and starts 20 m behind the hint at the origin, outside the
        // hint's 3 m box.
        var player = new GameObject("Player") { tag = "Player" };
        player.AddComponent<CapsuleCollider>();
        player.transform.position = new Vector3(0f, 0f, -20f);
        var controls = new GameObject("Controls").AddComponent<ControlsTutorial>();
        var hint = Zone("Hint", Vector3.zero);
        hint.transform.SetParent(controls.transform, false);
        hint.AddComponent<HintManagement>().message = "hint_jump";
        hint.SetActive(true);
        EngineHost.Run(0.5f);
        // Outside the zone the label already exists but is fully transparent.
        Assert.Equal(0f, EngineHost.GuiLabels.Single().Color.a);
        player.transform.position = Vector3.zero;
        EngineHost.Run(1f);
        Assert.Equal("hint_jump", EngineHost.GuiLabels.Single().Text);
        // One second after entering, the hint text is partway through its fade, with alpha between
        // 0.4 and 0.6.
        Assert.InRange(EngineHost.GuiLabels.Single().Color.a, 0.4f, 0.6f);
        player.transform.position = new Vector3(0f, 0f, -20f);
        EngineHost.Run(2.5f);
        // After the player leaves, the hint object is destroyed; Unity's == null is true for
        // destroyed objects. The label has faded out, and re-entering shows nothing again.
        Assert.True(hint == null && EngineHost.GuiLabels.Single().Color.a <= 0f);
        player.transform.position = Vector3.zero;
        EngineHost.Run(1f);
        Assert.True(EngineHost.GuiLabels.Single().Color.a <= 0f);

        // A click locks and hides the cursor; Escape frees and shows it.
        EngineHost.SetMouseButton(0, true);
        EngineHost.Frame();
        Assert.True(Cursor.lockState == CursorLockMode.Locked && !Cursor.visible);
        EngineHost.SetMouseButton(0, false);
        EngineHost.SetKey("escape", true);
        EngineHost.Frame();
        EngineHost.SetKey("escape", false);
        Assert.True(Cursor.lockState == CursorLockMode.None && Cursor.visible);
    }

    /// <summary>
    /// A destination that starts Unreachable, with a listener tying it to one home item. It is left
    /// inactive for the caller to activate.
    /// </summary>
    static Destination Place(HomeItemType item)
    {
        var destination = Inactive("Destination").AddComponent<Destination>();
        destination.type = Destination.Type.Unreachable;
        destination.gameObject.AddComponent<DestinationListener>().place = item;
        return destination;
    }

    /// <summary>
    /// Builds a CutSceneController with a fresh view and activates it. It returns the view whose
    /// texts the tests read.
    /// </summary>
    static DialogView Cutscenes()
    {
        var cut = Inactive("CutScene").AddComponent<CutSceneController>();
        cut.view = View();
        cut.gameObject.SetActive(true);
        return cut.view;
    }

    static HomeCutSceneController HomeCutScenes()
    {
        var home = Inactive("HomeCutScene").AddComponent<HomeCutSceneController>();
        // Each dialog's only phrase is its own name, so Phrase.text shows which dialog is playing.
        home.dialogs = new[] { "HomeIntro", "BreedIntro", "StatueInfo", "TrailerInfo", "ChickensInfo", "LocationInfo" }
            .Select(n => new CutSceneDialog { dialogName = n, phrases = new[] { P(n, CutsceneCharacter.Crow) } }).ToArray();
        home.gameObject.SetActive(true);
        return home;
    }

    static DialogView View()
    {
        // Root starts hidden, and Icon, Name and Phrase sit under it.
        var view = new GameObject("DialogView").AddComponent<DialogView>();
        view.Root = Child(view.gameObject, "Root", false);
        view.Icon = Add<Image>(view.Root, "Icon");
        view.Name = Add<Text>(view.Root, "Name");
        view.Phrase = Add<Text>(view.Root, "Phrase");
        return view;
    }

    static HomeTutorialUIController HomeTutorial()
    {
        var tutorial = Inactive("HomeTutorial").AddComponent<HomeTutorialUIController>();
        tutorial.RootOverlay = tutorial.gameObject.AddComponent<Image>();
        tutorial.RootDescriptionWindow = Child(tutorial.gameObject, "Description", false);
        tutorial.Description = tutorial.RootDescriptionWindow.AddComponent<Localize>();
        tutorial.tutorialElements = new[] { Element(tutorial.gameObject, "Feed", "tip_feed"), Element(tutorial.gameObject, "Cub", "tip_cub") };
        tutorial.gameObject.SetActive(true);
        return tutorial;
    }

    /// <summary>
    /// Gives the tutorial 1.3 s to decide, then reports whether its first element is showing.
    /// </summary>
    static bool Shown(HomeTutorialUIController tutorial)
    {
        EngineHost.Run(1.3f);
        return tutorial.tutorialElements[0].Element.activeSelf;
    }

    static Toggle SexToggle(Sex sex, bool on)
    {
        // The toggle's state and the colours are set while the object is inactive, so the
        // ToggleSexButton wakes on its final setup.
        var go = Inactive(sex.ToString());
        go.AddComponent<Image>();
        var toggle = go.AddComponent<Toggle>();
        toggle.isOn = on;
        var button = go.AddComponent<ToggleSexButton>();
        (button.sex, button.Active, button.InActive) = (sex, Color.green, Color.gray);
        go.SetActive(true);
        return toggle;
    }

    static TutorialElement Element(GameObject parent, string name, string hint)
    {
        // Element and Overlay both start hidden, so showing either one is the controller's doing.
        return new TutorialElement { name = name, HintDescKey = hint, Element = Child(parent, name, false), Overlay = Child(parent, name + "Overlay", false) };
    }

    static PhraseData P(string text, CutsceneCharacter who)
    {
        return new PhraseData { phrase = text, character = who };
    }

    /// <summary>
    /// Unlike the FlowTests helper, this box is 3 m, carries no component and is returned inactive.
    /// Callers add their component and activate it.
    /// </summary>
    static GameObject Zone(string name, Vector3 position)
    {
        var go = Inactive(name);
        go.transform.position = position;
        var box = go.AddComponent<BoxCollider>();
        (box.isTrigger, box.size) = (true, new Vector3(3f, 3f, 3f));
        return go;
    }

    /// <summary>
    /// Teleports the player to the zone's centre and runs two frames before the caller checks the
    /// result.
    /// </summary>
    static void Walk(Outing o, GameObject zone)
    {
        o.Player.transform.position = zone.transform.position;
        EngineHost.Frame();
        EngineHost.Frame();
    }

    static T Add<T>(GameObject parent, string name, bool active = true) where T : Component
    {
        return Child(parent, name, active).AddComponent<T>();
    }

    /// <summary>
    /// Parents without keeping world position, then sets the active state, which is active unless
    /// asked otherwise.
    /// </summary>
    static GameObject Child(GameObject parent, string name, bool active = true)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        go.SetActive(active);
        return go;
    }

}
