/*
 * Exercises the coin economy: the fortune wheel's free, paid and lucky spins and its streak lock,
 * the daily reward chain, real-money purchases, rewarded and interstitial videos, and the rate-us
 * window. Each helper builds a component's hierarchy as a scene would and activates it last.
 * Time-dependent behaviour is driven by advancing game time with EngineHost.Run or by backdating
 * millisecond timestamps in PlayerPrefs against Now. Results are read back from RpgData balances,
 * label texts, Animator integers, localization terms and the calls recorded by AnalyticsHost,
 * AdsHost and BillingHost.
 */
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Velnotia;
using Xunit;

public class CoinsTests : GameTest
{
    public CoinsTests()
    {
        // Reset before each test so wins count at face value; the purchase test changes it and
        // restores 1 in its finally block.
        RpgData.MultyplierCoinsAndExperience = 1;
    }

    /// <summary>
    /// Milliseconds, the unit of the timestamps the game keeps in PlayerPrefs, as the backdating
    /// below shows.
    /// </summary>
    static long Now => TimelineUtils.CurrentTimeMilis();

    static GameObject Hidden(string name)
    {
        var go = new GameObject(name);
        go.SetActive(false);
        return go;
    }

    static bool Tracked(string name) => AnalyticsHost.Events.Any(e => e.Name == name);

    /// <summary>
    /// Reads an integer parameter of the Animator on the component's object; the wheel, arrow and
    /// lock states are checked this way.
    /// </summary>
    static int State(Component c, string name) => c.GetComponent<Animator>().GetInteger(name);

    static void Spin(WheelController w)
    {
        // Tops up so the balance covers one paid spin of 100 coins, the price the paid-spin tests
        // charge.
        if (RpgData.CoinsAmount < 100) RpgData.AddCoins(1000);
        w.Spin();
        // 4.1 s of game time lets the spin animation finish, so the win is paid before the caller
        // checks.
        EngineHost.Run(4.1f);
    }

    // The wheel window as a scene holds it: the wheel (arrow and lamps inside) hidden until its button opens it.
    static WheelController Wheel(params int[] probabilities)
    {
        var w = Inactive("wheel window").AddComponent<WheelController>();
        w.spinButton = Part<Button>("spin");
        w.priceLabel = Part<Text>("price");
        w.balanceLabel = Part<Text>("balance");
        w.winCoinsLabel = Part<Text>("win");
        // One Text serves all three timer fields, so tests read whichever of them the game wrote
        // last.
        w.freeSpinCounterLabel = w.spinBtnTimerText = w.cooldownWindowTimerText = Part<Text>("timer");
        w.waitingWindow = Hidden("waiting");
        w.NoFreeSpinsWindow = Hidden("no free spins");
        w.moreCoinsOfferWindow = Hidden("offer");
        w.Wheel = Hidden("wheel").AddComponent<FortuneWheelManager>();
        w.Wheel.Circle = Part<Image>("circle", w.Wheel).transform;
        // Probabilities are weights: Wheel(0, 0, 100, 0, 0, 0, 0, 0) puts all the weight on the
        // third sector.
        w.Wheel.Sectors = probabilities.Select(p => new FortuneWheelSector { Probability = p }).ToArray();
        w.Wheel.Arrow = Part<Animator>("arrow", w.Wheel).gameObject.AddComponent<ArrowController>();
        w.controller = Part<Animator>("lamps", w.Wheel).gameObject.AddComponent<SpinningWheelController>();
        w.controller.topLamps = w.controller.botLamps = w.controller.greenArrow = Part<Animator>("lamp");
        // Sector i pays 10 × (i + 1), so the first pays 10 and the third 30.
        w.sectorWins = probabilities.Select((p, i) => 10 * (i + 1)).ToArray();
        w.sectorLabels = probabilities.Select(p => Part<Text>("sector")).ToArray();
        w.gameObject.SetActive(true);
        // One frame runs before the wheel button opens the hidden wheel, and another runs after
        // it.
        EngineHost.Frame();
        Part<SpinningWheelButtonController>("wheel button").OnBtnClickAction();
        EngineHost.Frame();
        return w;
    }

    [Fact]
    public void WheelRefillsFreeSpinsAndPaysTheWeightedSector()
    {
        // A fresh install stores the time at its first start; a start one span (8 minutes) later refills.
        Wheel(0);
        // The first start only stores the time, so there are no free spins yet.
        Assert.Equal(0, WheelController.FreeSpinCount);
        SceneManager.LoadScene("StartSceneIsland");
        EngineHost.Frame();
        // Backdating the stored time by 9 × 60000 ms, more than one span, makes the next start
        // refill.
        PlayerPrefs.SetString("velnotia_spin_last_time", (long.Parse(PlayerPrefs.GetString("velnotia_spin_last_time")) - 9 * 60000).ToString());
        var w = Wheel(0, 0, 100, 0, 0, 0, 0, 0);
        int coins = RpgData.CoinsAmount;
        Assert.Equal("Free", w.priceLabel.text);

        w.Spin();
        // Two spins left after one spin means the refill gave three.
        Assert.Equal(2, WheelController.FreeSpinCount);
        Assert.False(w.spinButton.interactable);
        Assert.Equal(2, State(w.controller, "WheelStateValue"));
        Assert.Equal(1, State(w.Wheel.Arrow, "arrowState"));

        // After the animation the balance shows coins + 30, the weighted sector's win, and the
        // button is usable again.
        EngineHost.Run(4.1f);
        Assert.Equal(coins + 30 + "", w.balanceLabel.text);
        Assert.True(w.spinButton.interactable);
        Assert.Equal(2, State(w.Wheel.Arrow, "arrowState"));
        Assert.Equal(3, State(w.controller, "WheelStateValue"));
        Assert.Equal(90f, w.Wheel.Circle.localEulerAngles.z, 1);
        EngineHost.Run(4f);
        Assert.Equal(1, State(w.controller, "WheelStateValue"));
        Assert.True(Tracked("free_spin"));
        NoErrors();
    }

    [Fact]
    public void PaidSpinsCostCoinsTheFirstAreLuckyAndWithoutCoinsTheOfferOpensOnce()
    {
        // All the weight is on the first sector, which pays 10.
        var w = Wheel(100, 0, 0, 0, 0, 0, 0, 0);
        RpgData.AddCoins(300);
        int coins = RpgData.CoinsAmount;
        Spin(w);
        // The first paid spin ignores the sector and wins between 50 and 80 instead of 10.
        int lucky = int.Parse(w.winCoinsLabel.text);
        Assert.InRange(lucky, 50, 80);
        // The balance after this spin: 100 paid for it and the lucky win added.
        Assert.Equal(coins - 100 + lucky, RpgData.CoinsAmount);

        // Marking four spins as done moves past the lucky first spins, so the next spin wins the
        // sector's own 10.
        PlayerPrefs.SetInt("velnotia_spin_count", 4);
        Spin(w);
        Assert.Equal("10", w.winCoinsLabel.text);

        RpgData.ReduceCoins(RpgData.CoinsAmount);
        // At zero coins the spin opens the more-coins offer and leaves the button usable; after
        // the offer is closed, a second try does not show it again and still takes nothing.
        w.Spin();
        Assert.True(w.moreCoinsOfferWindow.activeSelf && w.spinButton.interactable);
        w.moreCoinsOfferWindow.SetActive(false);
        w.Spin();
        Assert.False(w.moreCoinsOfferWindow.activeSelf);
        Assert.Equal(0, RpgData.CoinsAmount);
        NoErrors();
    }

    [Fact]
    public void AStreakLocksTheWheelUntilItsTimerRunsOutOrAVideoSkipsIt()
    {
        Part<AdsController>("ads");
        var w = Wheel(100, 0, 0, 0, 0, 0, 0, 0);
        // A streak of two spins locks the wheel; the spin count of 4 keeps these spins unlucky, so
        // each wins 10.
        w.maxSpinsRaw = 2;
        PlayerPrefs.SetInt("velnotia_spin_count", 4);
        Spin(w);
        Spin(w);
        Assert.True(w.waitingWindow.activeSelf);
        int coins = RpgData.CoinsAmount;
        // A spin while the wheel is locked takes no coins.
        w.Spin();
        Assert.Equal(coins, RpgData.CoinsAmount);
        EngineHost.Frame();
        // After one frame the countdown begins with 01: 5, just under two minutes, and backdating
        // the streak by 121000 ms later ends that lock.
        Assert.StartsWith("01: 5", w.cooldownWindowTimerText.text);

        w.SkipWithAds();
        Assert.Equal("SPIN", w.spinBtnTimerText.text);
        Assert.False(w.waitingWindow.activeSelf);
        Assert.Contains("HZIncentivizedAd.Show", AdsHost.Calls);
        Spin(w);
        Spin(w);
        // Two more spins at 100 each, each winning 10: coins − 200 + 20 = coins − 180.
        Assert.Equal(coins - 180, RpgData.CoinsAmount);

        // Backdating the streak start by 121000 ms, past two minutes, lets the timer run out
        // within the next second.
        PlayerPrefs.SetString("velnotia_spin_streak", (Now - 121000).ToString());
        EngineHost.Run(1f);
        Assert.Equal("SPIN", w.spinBtnTimerText.text);
        w.Spin();
        // Checked before the 4 s animation ends, so only the 100 price is counted and not the 10
        // win: coins − 280.
        Assert.Equal(coins - 280, RpgData.CoinsAmount);
        NoErrors();
    }

    static RewardItemController Day(GameObject root, int reward)
    {
        // A reward tile: an Animator holding lockState, and a Text child that shows its reward.
        var tile = Part<Animator>("day", root.transform);
        Part<Text>("label", tile);
        var day = tile.gameObject.AddComponent<RewardItemController>();
        day.Reward = reward;
        // One lock animator serves all three animator fields.
        day.coinTextAnimator = day.lockAnimator = day.lockLightAnimator = Part<Animator>("lock");
        return day;
    }

    // The reward window of one game start, `daysAway` days after the last claim.
    static DailyRewardManager Open(double daysAway)
    {
        // A positive daysAway backdates the last claim by that many days; 0 leaves whatever time
        // the previous claim stored.
        if (daysAway > 0)
            PlayerPrefs.SetString("reward_lst_time_checked", (Now - (long)(daysAway * TimelineUtils.DAY_IN_MILLISECONS)).ToString());
        // Each call builds a new manager, standing for one game start; it shows the window and
        // pays when activated.
        var m = Inactive("daily reward").AddComponent<DailyRewardManager>();
        m.root = Hidden("reward window");
        m.day1 = Day(m.root, 50);
        m.day2 = Day(m.root, 100);
        m.day3 = Day(m.root, 150);
        m.gameObject.SetActive(true);
        return m;
    }

    [Fact]
    public void DailyRewardUnlocksOneDayAfterAnotherAndRestartsAfterTwoDaysAway()
    {
        int coins = RpgData.CoinsAmount;
        var m = Open(0);
        Assert.True(m.root.activeSelf);
        // Here and in the later arrays, 1 marks the day claimed at this start, 2 an earlier
        // claimed day and 0 a day still locked.
        Assert.Equal(1, State(m.day1, "lockState"));
        Assert.Equal("50", m.day1.GetComponentInChildren<Text>().text);
        Assert.Equal(coins + 50, RpgData.CoinsAmount);
        // Half a day later the window stays hidden and nothing more is paid.
        Assert.False(Open(0.5).root.activeSelf);

        m = Open(1.1);
        Assert.Equal(new[] { 2, 1, 0 }, new[] { m.day1, m.day2, m.day3 }.Select(d => State(d, "lockState")));
        // 50 for day one plus 100 for day two.
        Assert.Equal(coins + 150, RpgData.CoinsAmount);

        m = Open(2.5);
        // More than two days away restarts the chain at day one.
        Assert.Equal(new[] { 1, 0, 0 }, new[] { m.day1, m.day2, m.day3 }.Select(d => State(d, "lockState")));
        Open(1.1);
        m = Open(1.1);
        Assert.Equal(1, State(m.day3, "lockState"));
        Assert.False(Open(0).root.activeSelf);
        // The total is 50 + 100, then after the restart 50 + 100 + 150, giving 450; a start
        // straight after the last claim shows nothing.
        Assert.Equal(coins + 450, RpgData.CoinsAmount);
        NoErrors();
    }

    static InfoAboutReceiveMoney Info()
    {
        var info = Inactive("info").AddComponent<InfoAboutReceiveMoney>();
        info.Root = Hidden("info root");
        info.text = Part<Text>("info text");
        info.text.gameObject.AddComponent<I2.Loc.Localize>();
        // A format string into which the notice puts the amount, giving "+3000" for the 3000-coin
        // pack.
        info.text.text = "+{0}";
        info.Gold = Hidden("gold");
        info.Meat = Hidden("meat");
        info.gameObject.SetActive(true);
        return info;
    }

    static string Term(InfoAboutReceiveMoney info) => info.text.GetComponent<I2.Loc.Localize>().Term;

    [Fact]
    public void PaidShopPurchasesAddCoinsAndTheDoubler()
    {
        var info = Info();
        var shop = Inactive("shop").AddComponent<ShopUIController>();
        shop.Root = Hidden("shop root");
        shop.ScrollViewAnimator = Part<Animator>("scroll view");
        // Disabled so the test can see opening the shop enable it.
        shop.ScrollViewAnimator.enabled = false;
        shop.gameObject.SetActive(true);
        var hud = Inactive("coins").AddComponent<CoinsUIController>();
        hud.Coins = Part<Text>("coins");
        hud.Meat = Part<Text>("meat");
        hud.X2 = Hidden("x2");
        hud.gameObject.SetActive(true);
        var purchaser = Part<Purchaser>("purchaser");
        EngineHost.Frame();

        hud.OnCoinsBtnAction();
        Assert.True(shop.Root.activeSelf && shop.ScrollViewAnimator.enabled);
        int coins = RpgData.CoinsAmount;
        // Purchases run as on an iPhone, with BillingHost set to complete payments until Reset.
        EngineHost.Platform = RuntimePlatform.IPhonePlayer;
        BillingHost.Pays = true;
        try
        {
            purchaser.ThreeThousand();
            Assert.Equal(coins + 3000 + "", hud.Coins.text);
            Assert.True(RpgData.IsBuyForRealMoney);
            Assert.True(info.Root.activeSelf && info.Gold.activeSelf);
            Assert.Equal("RealMoneyKey", Term(info));
            Assert.Equal("+3000", info.text.text);

            purchaser.BuyDoubler();
            Assert.True(hud.X2.activeSelf);
            // Cleared so that RestorePurchases must bring the owned doubler back as a multiplier
            // of 2.
            RpgData.MultyplierCoinsAndExperience = 1;
            purchaser.RestorePurchases();
            Assert.Equal(2, RpgData.MultyplierCoinsAndExperience);
            Assert.True(Tracked("Restore"));
        }
        finally
        {
            BillingHost.Reset();
            RpgData.MultyplierCoinsAndExperience = 1;
        }
        NoErrors();
    }

    [Fact]
    public void EveryConfiguredProductHasAButtonAndUnpaidPurchasesChangeNothing()
    {
        var info = Info();
        var p = Part<Purchaser>("purchaser");
        EngineHost.Frame();
        int coins = RpgData.CoinsAmount;
        // All six buttons are pressed without payment; BillingHost records each purchase that
        // starts.
        foreach (var button in new System.Action[] { p.ThreeThousand, p.ThirtyThousand, p.ThirtyFiveThousand,
            p.EightyFiveThousand, p.TwoHandredThousands, p.BuyDoubler })
            button();

        var ids = Velnotia.Config.GameConfig.IAPItems.Select(i => StringEnum.GetStringValue(i.Sku)).ToList();
        // The started SKUs equal GameConfig.IAPItems in order, so every configured product has a
        // button and no button buys anything else.
        Assert.Equal(ids, BillingHost.PurchasesStarted);
        Assert.Equal(coins, RpgData.CoinsAmount);
        Assert.False(RpgData.IsBuyForRealMoney || info.Root.activeSelf);
        // One Failed event for each unpaid purchase.
        Assert.Equal(6, AnalyticsHost.Events.Count(e => e.Name == "Failed"));
    }

    [Fact]
    public void CompletedVideosPayCoinsOrMeatWithANotice()
    {
        var info = Info();
        Part<GeneralActions>("actions");
        Part<AdsController>("ads");
        var food = Inactive("out of food").AddComponent<OutOfFoodUIController>();
        food.gameObject.SetActive(true);
        int coins = RpgData.CoinsAmount;

        Part<Purchaser>("purchaser").FreeCoins();
        Assert.Equal(coins + 100, RpgData.CoinsAmount);
        Assert.Equal("VideoCoinsResultSuccessKey", Term(info));
        Assert.True(info.Root.activeSelf && info.Gold.activeSelf);
        // The notice hides after about 3 s of game time.
        EngineHost.Run(3.1f);
        Assert.False(info.Root.activeSelf);

        RpgData.ReduceMeat(5);
        int meat = RpgData.MeatCount;
        food.OnGetFreeFoodBtnAction();
        Assert.Equal(meat + 2, RpgData.MeatCount);
        Assert.Equal("VideoMeatResultSuccessKey", Term(info));
        Assert.True(info.Meat.activeSelf && !info.Gold.activeSelf);
        // One unity_ads event for each completed video.
        Assert.Equal(2, AnalyticsHost.Events.Count(e => e.Name == "unity_ads"));
        NoErrors();
    }

    [Fact]
    public void AnUnfinishedOrMissingVideoPaysNothingAndFetchesAgain()
    {
        var info = Info();
        var actions = Part<GeneralActions>("actions");
        Part<AdsController>("ads");
        int coins = RpgData.CoinsAmount;

        AdsHost.RewardedCompletes = false;
        actions.ShowWatchVideoForMoney();
        Assert.Equal("VideoResultFailKey", Term(info));
        // The first two recorded calls come before this request; the unfinished video is shown and
        // then fetched again.
        Assert.Equal(new[] { "HZIncentivizedAd.Show", "HZIncentivizedAd.Fetch" }, AdsHost.Calls.Skip(2));

        AdsHost.Calls.Clear();
        // With no video available only a fetch is made and nothing is paid, though the meat notice
        // still shows.
        AdsHost.RewardedAvailable = false;
        actions.ShowWatchVideoForFood();
        Assert.True(info.Meat.activeSelf);
        Assert.Equal(new[] { "HZIncentivizedAd.Fetch" }, AdsHost.Calls);
        Assert.Equal(coins, RpgData.CoinsAmount);
        NoErrors();
    }

    static int Interstitials() => AdsHost.Calls.Count(c => c == "HZInterstitialAd.Show");

    [Fact]
    public void InterstitialsWaitForTheTutorialAndSpareThePayingPlayer()
    {
        var actions = Part<GeneralActions>("actions");
        Part<AdsController>("ads");
        actions.ShowAds();
        Assert.Equal(0, Interstitials());

        RpgData.IsGameTutorialEnded = true;
        actions.ShowAds();
        Part<StartAdsController>("first start");
        EngineHost.Run(2.1f);
        // Counts are cumulative: one by now, two more from the second start's controllers, and
        // none for a paying player.
        Assert.Equal(1, Interstitials());
        Part<StartAdsController>("second start");
        Part<ShowAdsOnStart>("on start");
        EngineHost.Run(2.1f);
        Assert.Equal(3, Interstitials());

        RpgData.IsBuyForRealMoney = true;
        actions.ShowAds();
        Part<StartAdsController>("paid start");
        EngineHost.Run(2.1f);
        Assert.Equal(3, Interstitials());
        NoErrors();
    }

    [Fact]
    public void RateUsOpensRatesAndDeclinesAndAnalyticsConnectsToTellIt()
    {
        var rate = Part<RateUsUIController>("rate us");
        rate.Root = Hidden("rate root");
        rate.windowElements = new[] { Hidden("stars"), Hidden("buttons") };
        EngineHost.Frame();

        RateUsUIController.Instance.Open();
        Assert.True(rate.Root.activeSelf && rate.windowElements.All(e => e.activeSelf));
        // Opening the store link marks the game as rated and closes the window.
        rate.OpenPlayMarketLink();
        Assert.True(RpgData.IsRated);
        Assert.Equal(new[] { "market://details?id=" + Application.identifier }, EngineHost.OpenedUrls);
        Assert.False(rate.Root.activeSelf);

        RpgData.IsRated = false;
        rate.Open();
        // Hiding the window and then rejecting also marks the game as rated and leaves every
        // window element hidden.
        rate.HideRateWindow();
        rate.RejectToRate();
        Assert.True(RpgData.IsRated);
        Assert.False(rate.Root.activeSelf || rate.windowElements.Any(e => e.activeSelf));
        // Each opening logs rate_us_show, followed by rate_us for the link or no_rate for the
        // refusal.
        Assert.Equal(new[] { "rate_us_show", "rate_us", "rate_us_show", "no_rate" }, AnalyticsHost.Events.Select(e => e.Name));
        // Analytics connected exactly once across all four events.
        Assert.True(AnalyticsHost.Connected && AnalyticsHost.ConnectCount == 1);
        Assert.All(AnalyticsHost.Events, e => Assert.Equal("Engagement/1", e.Category + "/" + e.Value));
        NoErrors();
    }
}
