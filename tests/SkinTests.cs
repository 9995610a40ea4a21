/*
 * Checks buying, previewing and keeping skins for the player and for cubs, plus the menu's model
 * rotators and the animal details tab. BuildMenu assembles, in order, the animal camera with its
 * three menu models, the skin manager, the character and cub skin windows and the out-of-money
 * window, storing them in fields the facts read. OpenCharacterWindow and CubAtHome then give the
 * skin manager a game-side skin changer next to a menu-side one. A fact previews with ChangeSkin,
 * buys through the manager or the cub window, and compares the material names that Look reads.
 * Coins are set through SetCoins and purchase analytics picked out by Purchases.
 */
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Velnotia;
using Velnotia.SimEngine;
using Xunit;

public class SkinTests : GameTest
{
    /// <summary>
    /// Set by BuildMenu, which each fact calls first; xUnit makes a new instance per fact, so
    /// nothing carries over between facts.
    /// </summary>
    Outing outing;
    GameObject camera2, playerMenu, cubMenu, wolf;
    GeneralActions actions;
    SkinManager skins;
    CharacterWindowUIController window;
    SkinChangerButtonViewController skinButtons;
    CubSkinChangerUIController cubWindow;
    OutOfMoneyUIController outOfMoney;

    // The menu part of a scene: the animal camera (hidden) holding the player's menu model, the shared
    // cub model and one animal; the skin manager, the skin windows and the out-of-money window.
    void BuildMenu()
    {
        // The outing comes first, since the menu models are handed to its actions below.
        outing = new Outing();
        camera2 = Inactive("camera2animals");
        playerMenu = Model("player_menu", camera2);
        // The menu model carries the player's ObjectId, so it shares the player's owned and
        // current skins.
        playerMenu.AddComponent<ObjectId>().Id = Outing.PlayerId;
        Skinned<PlayerSkinChanger>(playerMenu);
        cubMenu = Model("cub_menu", camera2);
        // The shared cub model is marked IsUnlited, and its looks are expected with an _unlit
        // suffix, e.g. skin_night_unlit.
        Skinned<CubSkinChanger>(cubMenu).IsUnlited = true;
        wolf = Model("wolf", camera2);
        var stats = wolf.AddComponent<Stats>();
        stats.attack = 25;
        stats.maxHealth = 300;
        var overlays = camera2.AddComponent<OverlayStoreButtonsController>();
        // The order fixes the indices: 0 player, 1 cub, 2 wolf, so ShowObject(2) in the details
        // fact shows the wolf with the stats set above.
        overlays.overlays = new[] { playerMenu, cubMenu, wolf };
        actions = outing.Actions;
        actions.PlayerMenuGO = playerMenu;
        actions.SharedCubMenuGO = cubMenu;
        actions.Camera2Animals = overlays;

        skins = new GameObject("skins").AddComponent<SkinManager>();

        window = Window<CharacterWindowUIController>();
        window.Root.AddComponent<SkinDefaultChanger>();
        window.priceForSkin = Label();
        window.PriceSkin = new GameObject("price");
        window.BuyButtonSkin = new GameObject("buy");
        skinButtons = new GameObject("skin_buttons").AddComponent<SkinChangerButtonViewController>();
        // One tab per SkinsConfig entry, showing that entry's image, with the shared selected
        // sprite as Pressed; the buttons fact expects only the current skin's tab to show it.
        skinButtons.buttons = SkinsConfig.SkinsData.Select(d =>
        {
            var tab = new GameObject(d.SkinNameKey).AddComponent<BottomButtonTab>();
            tab.Active = d.Image;
            tab.Pressed = SkinsConfig.SelectedUIBtn;
            return tab.gameObject.AddComponent<Image>();
        }).ToArray();
        // Each window is activated only after all its fields are set, and a final frame lets
        // everything start.
        window.gameObject.SetActive(true);

        cubWindow = Window<CubSkinChangerUIController>();
        cubWindow.Root.AddComponent<SkinDefaultChanger>();
        cubWindow.CubpriceForSkin = Label();
        cubWindow.CubPriceSkin = new GameObject("cub_price");
        cubWindow.CubBuyButtonSkin = new GameObject("cub_buy");
        cubWindow.gameObject.SetActive(true);
        outOfMoney = Window<OutOfMoneyUIController>();
        outOfMoney.gameObject.SetActive(true);
        EngineHost.Frame();
    }

    // The island's player carries its skin changer; the player bar's character button opens the window.
    GameObject OpenCharacterWindow()
    {
        var player = outing.Player.gameObject;
        // The skin changer is added to the outing's player only here, and a frame lets it start
        // before the bar's button opens the window.
        Skinned<PlayerSkinChanger>(player);
        EngineHost.Frame();
        outing.PlayerBar.OpenCharacterWindow();
        EngineHost.Frame();
        return player;
    }

    // At home the skin manager holds the shared cub model and a cub, which keeps its own id.
    GameObject CubAtHome(string id)
    {
        var cub = new GameObject("cub");
        // The cub keeps its own id, and the skin manager is given the cub's changer and the shared
        // model's changer directly.
        cub.AddComponent<CubIdHolder>().Id = id;
        skins.GameSkinChanger = Skinned<CubSkinChanger>(cub);
        skins.MenuSkinChanger = cubMenu.GetComponent<CubSkinChanger>();
        EngineHost.Frame();
        return cub;
    }

    static GameObject Model(string name, GameObject parent)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent.transform);
        go.AddComponent<SimpleRotator>();
        return go;
    }

    // A window as the scene holds it: its root hidden; the caller wires it, then activates it.
    static T Window<T>() where T : AbstractUIConroller
    {
        // Both the window and its Root start inactive; facts read Root.activeSelf to tell whether
        // a window is open.
        var window = Inactive(typeof(T).Name).AddComponent<T>();
        window.Root = Inactive("root");
        return window;
    }

    static T Skinned<T>(GameObject go) where T : AbstractSkinChanger
    {
        var changer = go.AddComponent<T>();
        // The renderer goes on the same object and into MeshRenderer, so Look can read the
        // material the changer sets.
        changer.MeshRenderer = go.AddComponent<SkinnedMeshRenderer>();
        return changer;
    }

    static Text Label()
    {
        return new GameObject("label").AddComponent<Text>();
    }

    static string Look(GameObject go)
    {
        // Single throws unless exactly one material is set, so every Look also checks there is one
        // material per renderer.
        return go.GetComponent<SkinnedMeshRenderer>().materials.Single().name;
    }

    static void SetCoins(int amount)
    {
        // Reduces by the difference: from 1200 to 500 it passes 700, and a target above the
        // balance passes a negative amount.
        RpgData.ReduceCoins(RpgData.CoinsAmount - amount);
    }

    static TrackedEvent[] Purchases()
    {
        // Only Skins-category events with a Parameter1 count; Name tells player (Skins) from cub
        // (Skins_Cub) and Parameter1 holds the skin index.
        return AnalyticsHost.Events.Where(e => e.Category == "Skins" && e.Parameter1 != null).ToArray();
    }

    [Fact]
    public void OpenCharacterWindowShowsTheMenuModelAndHandsThePlayerToTheSkinManager()
    {
        BuildMenu();
        var player = OpenCharacterWindow();

        // Opening must raise the character-screen flag, show the player's menu model and hand both
        // player changers to the skin manager.
        Assert.True(GameController.Instance.IsOpenedCharacterScreen);
        Assert.True(window.Root.activeSelf);
        Assert.Same(playerMenu, actions.Camera2Animals.CurrentObject);
        Assert.Same(player.GetComponent<PlayerSkinChanger>(), skins.GameSkinChanger);
        Assert.Same(playerMenu.GetComponent<PlayerSkinChanger>(), skins.MenuSkinChanger);
        Assert.Equal("skin_default", Look(playerMenu));
        Assert.Contains(AnalyticsHost.Events, e => e.Name == "Stats_open");
        NoErrors();
    }

    [Fact]
    public void AnUnownedSkinIsPreviewedWithItsPriceThenBoughtOntoThePlayerForExactlyItsPrice()
    {
        BuildMenu();
        var player = OpenCharacterWindow();
        SetCoins(500);

        // Skin 1 costs 500: with exactly 500 coins the preview shows price and buy button and
        // changes only the menu model.
        window.ChangeSkin(1);

        Assert.True(window.PriceSkin.activeSelf && window.BuyButtonSkin.activeSelf);
        Assert.Equal("500", window.priceForSkin.text);
        Assert.Equal("skin_sand", Look(playerMenu));
        Assert.Equal("skin_default", Look(player));

        // Buying spends the exact price, 500 - 500 = 0, puts skin_sand on the player and records
        // one purchase with index 1.
        skins.BuySkin(true);

        Assert.Equal(0, RpgData.CoinsAmount);
        Assert.Equal("skin_sand", Look(player));
        Assert.False(window.PriceSkin.activeSelf);
        var bought = Assert.Single(Purchases());
        Assert.Equal("Skins", bought.Name);
        Assert.Equal("1", bought.Parameter1);

        // An owned skin goes straight onto the player, with no price.
        window.ChangeSkin(0);

        Assert.Equal("skin_default", Look(player));
        Assert.False(window.PriceSkin.activeSelf);
        Assert.Equal(0, skins.GetCurrentSkinData());
        NoErrors();
    }

    [Fact]
    public void ShortOfCoinsBuyingOpensOutOfMoneyAndChangesNothing()
    {
        BuildMenu();
        var player = OpenCharacterWindow();
        // One coin short: 499 of the 500 needed.
        SetCoins(499);
        window.ChangeSkin(1);

        skins.BuySkin(true);

        Assert.True(outOfMoney.Root.activeSelf);
        Assert.Equal(499, RpgData.CoinsAmount);
        Assert.Equal("skin_default", Look(player));
        Assert.False(skins.MenuSkinChanger.IsInStorage(1));
        Assert.Empty(Purchases());
        NoErrors();
    }

    [Fact]
    public void OwnedSkinsAndTheCurrentOneAreKeptPerObjectIdAndTheFirstIsAlwaysOwned()
    {
        BuildMenu();
        OpenCharacterWindow();
        SetCoins(2000);
        window.ChangeSkin(2);
        skins.BuySkin(true);

        // After skin 2 is bought, a new object with the player's id loads skin_night, while
        // another id starts on skin 0, owned without buying, and does not own skin 2.
        var same = Inactive("same_id");
        same.AddComponent<ObjectId>().Id = Outing.PlayerId;
        var other = Inactive("other_id");
        other.AddComponent<ObjectId>().Id = "skin_test_other";
        foreach (var go in new[] { same, other })
        {
            Skinned<PlayerSkinChanger>(go);
            go.SetActive(true);
        }
        EngineHost.Frame();

        Assert.Equal("skin_night", Look(same));
        Assert.Equal("skin_default", Look(other));
        Assert.True(other.GetComponent<PlayerSkinChanger>().IsInStorage(0));
        Assert.False(other.GetComponent<PlayerSkinChanger>().IsInStorage(2));
        NoErrors();
    }

    [Fact]
    public void TheSkinButtonsMarkTheCurrentSkin()
    {
        BuildMenu();
        OpenCharacterWindow();
        SetCoins(500);
        window.ChangeSkin(1);
        skins.BuySkin(true);
        window.ChangeSkin(2);

        // Skin 1 is bought and current while skin 2 is only previewed, so tab 1 shows
        // selected_btn, the others their own images, and the price is expected hidden.
        skinButtons.SetCurrentSelectedSkin();

        Assert.Equal(new[] { "skin_default", "selected_btn", "skin_night" }, skinButtons.buttons.Select(b => b.sprite.name));
        Assert.False(window.PriceSkin.activeSelf);
        NoErrors();
    }

    [Fact]
    public void ClosingTheWindowPutsTheCurrentSkinBackAndGivesTheScreenBack()
    {
        BuildMenu();
        var player = OpenCharacterWindow();
        window.ChangeSkin(2);

        // Closing drops the skin 2 preview: both models show default, the animal camera and root
        // hide, and the character-screen flag clears.
        window.Close();

        Assert.Equal("skin_default", Look(playerMenu));
        Assert.Equal("skin_default", Look(player));
        Assert.False(window.Root.activeSelf || camera2.activeSelf);
        Assert.False(GameController.Instance.IsOpenedCharacterScreen);
        NoErrors();
    }

    [Fact]
    public void ACubShownInTheSharedModelBuysASkinKeptForThatCubAndClosingResetsTheModelToDefault()
    {
        BuildMenu();
        var cub = CubAtHome("8");
        // Showing cub 8 puts its id on the shared model before the cub window opens.
        actions.ShowCubInViewWindow(8);
        cubWindow.Open();
        EngineHost.Frame();
        SetCoins(1600);

        Assert.Same(cubMenu, actions.Camera2Animals.CurrentObject);
        Assert.Equal("8", cubMenu.GetComponent<CubIdHolder>().Id);

        // A cub's skin 2 costs 1500, so 1600 coins leave 1600 - 1500 = 100 after buying.
        cubWindow.ChangeSkin(2);

        Assert.True(cubWindow.CubPriceSkin.activeSelf);
        Assert.Equal("1500", cubWindow.CubpriceForSkin.text);
        Assert.Equal("skin_night_unlit", Look(cubMenu));
        Assert.Equal("skin_default", Look(cub));

        // The bought skin goes onto the cub itself in its lit form, skin_night, and is recorded as
        // a Skins_Cub purchase of index 2.
        cubWindow.BuyCurrentSkin();

        Assert.Equal(100, RpgData.CoinsAmount);
        Assert.False(cubWindow.CubBuyButtonSkin.activeSelf);
        Assert.Equal("skin_night", Look(cub));
        var bought = Assert.Single(Purchases());
        Assert.Equal("Skins_Cub", bought.Name);
        Assert.Equal("2", bought.Parameter1);

        cubWindow.Close();
        EngineHost.Frame();

        // The shared model is back on "default", which never bought the skin; cub 8 keeps it.
        Assert.Equal("default", cubMenu.GetComponent<CubIdHolder>().Id);
        Assert.Equal("skin_default_unlit", Look(cubMenu));
        Assert.False(camera2.activeSelf || cubWindow.Root.activeSelf);
        Assert.False(GameController.Instance.IsOpenedCharacterScreen);
        // Showing cub 8 again restores its bought skin on the shared model, and reopening the
        // window keeps it.
        actions.ShowCubInViewWindow(8);
        Assert.Equal("skin_night_unlit", Look(cubMenu));
        cubWindow.Open();
        Assert.Equal("skin_night_unlit", Look(cubMenu));
        NoErrors();
    }

    [Fact]
    public void DetailsShowAnAnimalWithItsStatsRotateItWhileHeldAndGoBack()
    {
        BuildMenu();
        var tab = Inactive("details_tab").AddComponent<DetailsInfoWindowTabController>();
        tab.iconHolder = new GameObject("icons");
        tab.detailsHolder = Inactive("details");
        tab.name = Label();
        tab.health = Label();
        tab.attack = Label();
        tab.crit = Label();
        tab.speed = Label();
        // The buttons rotate at -90 and 90 degrees per second.
        tab.rotateLeftButton = Button<ObjectButtonedRotator>("left", tab.detailsHolder, -90f);
        tab.rotateRightButton = Button<ObjectButtonedRotator>("right", tab.detailsHolder, 90f);
        tab.gameObject.SetActive(true);

        tab.ShowObject(2);
        EngineHost.Frame();

        Assert.False(tab.iconHolder.activeSelf);
        Assert.Equal("wolf", tab.name.text);
        Assert.Equal("300", tab.health.text);
        Assert.Equal("25", tab.attack.text);
        Assert.Equal("5%", tab.crit.text);

        // Held for 0.5 s at 90°/s in 0.1 s steps, the wolf turns 45°; after release another 0.5 s
        // must leave it at 45°.
        tab.rotateRightButton.OnPointerDown(null);
        EngineHost.Run(0.5f, 0.1f);
        Assert.Equal(45f, wolf.transform.eulerAngles.y, 1);
        tab.rotateRightButton.OnPointerUp(null);
        EngineHost.Run(0.5f, 0.1f);
        Assert.Equal(45f, wolf.transform.eulerAngles.y, 1);

        tab.OnBack();

        Assert.False(camera2.activeSelf);
        Assert.True(tab.iconHolder.activeSelf && !tab.detailsHolder.activeSelf);
        NoErrors();
    }

    [Fact]
    public void TheMenuRotatorsTurnThePlayerAndCubModelsWhileHeld()
    {
        BuildMenu();
        var panel = Inactive("skin_panel");
        // The hero rotator turns at 30°/s and the cub rotator at -30°/s; held 1 s they give 30°
        // and -30°, read back as 330, and released they stop.
        var hero = Button<MenuHeroRotator>("hero_rotate", panel, 30f);
        var cub = Button<MenuCubRotator>("cub_rotate", panel, -30f);
        camera2.SetActive(true);
        panel.SetActive(true);
        EngineHost.Frame();

        hero.OnPointerDown(null);
        cub.OnPointerDown(null);
        EngineHost.Run(1f, 0.1f);
        hero.OnPointerUp(null);
        cub.OnPointerUp(null);
        EngineHost.Run(1f, 0.1f);

        Assert.Equal(30f, playerMenu.transform.eulerAngles.y, 1);
        Assert.Equal(330f, cubMenu.transform.eulerAngles.y, 1);
        NoErrors();
    }

    static T Button<T>(string name, GameObject parent, float degreesPerSecond) where T : ObjectButtonedRotator
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent.transform);
        var rotator = go.AddComponent<T>();
        // degreesPerSecond goes into the y component; the facts expect it applied per second of
        // held time.
        rotator.rotation = new Vector3(0f, degreesPerSecond, 0f);
        return rotator;
    }
}
