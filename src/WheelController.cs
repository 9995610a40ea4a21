/*
 * Keeps the wheel's limits in PlayerPrefs so they survive restarts: free spin count, last refill
 * time, total spin count and cooldown start. Spin chooses a free spin, a paid spin or the waiting
 * window. SpinInternal turns the wheel and locks the button until the wheel's OnSpinOver event.
 * That event pays the sector prize, updates the streak and may start the cooldown. Update counts
 * the cooldown down on the button and in the waiting window, and ResetTimer, called directly or
 * after a rewarded video, clears it.
 */
using System.Collections;
using System.Collections.Generic;
using I2.Loc;
using UnityEngine;
using Velnotia;
using UnityEngine.UI;

/// <summary>
/// Runs the fortune wheel: free spins refill after FreeSpinRefillSpan, paid spins cost SpinPrice coins,
/// and every maxSpinsRaw spins made within streakBoundsMinutes of each other start a cooldown of
/// minutesBetweenStreaks.
/// </summary>
public class WheelController : AbstractUIConroller
{
    /// <summary>
    /// Set in Awake; a later duplicate component is destroyed.
    /// </summary>
    public static WheelController I;
    private const string FreeSpinCounterKey = "velnotia_free_spins";
    private const string LastFreeSpinTime = "velnotia_spin_last_time";
    private const string GameCountKey = "velnotia_spin_count";
    private const string SpinStreakTimeKey = "velnotia_spin_streak";
    private const int SpinPrice = 100;
    /// <summary>
    /// Added to FreeSpinCount once per refill in Start.
    /// </summary>
    private int FreeSpinReward = 3; // free spins given when enough time has passed since the last spin
    /// <summary>
    /// While GeneralSpinCount is below this, paid spins pass a random wheel index from 4 to 7
    /// (Range's upper bound is exclusive) instead of the default -1.
    /// </summary>
    private const int LuckySpins = 4; // spins gives you a raise of luck

    private static UnityLogger.ILog Log = UnityLogger.LogManager.GetLogger("WheelController");
    /// <summary>
    /// The cooldown starts when spinStreakCount reaches this value; with the defaults, 5 counted
    /// spins within 2 whole minutes of the streak's first spin start a 2-minute wait.
    /// </summary>
    public int maxSpinsRaw = 5;
    public int streakBoundsMinutes = 2;
    public int minutesBetweenStreaks = 2;
    public Color enoughFundsColor;
    public Color lackingFundsColor;

    public Button spinButton;
    public Text priceLabel;
    public Text balanceLabel;
    public Text winCoinsLabel;
    public Text freeSpinCounterLabel;

    public FortuneWheelManager Wheel;
    public SpinningWheelController controller;
    public GameObject waitingWindow;
    public GameObject NoFreeSpinsWindow;
    public GameObject moreCoinsOfferWindow;
    public Text spinBtnTimerText;
    public Text cooldownWindowTimerText;
    /// <summary>
    /// Static and only ever set to true here, so the more-coins offer opens at most once per app
    /// session.
    /// </summary>
    static bool OfferWindowOpened;
    /// <summary>
    /// Prize per sector; wheel sectors are 1-based, so sector 1 pays sectorWins[0]. The array must
    /// be as long as sectorLabels.
    /// </summary>
    public int[] sectorWins;
    public Text[] sectorLabels;
    private long FreeSpinRefillSpan;


    /// <summary>
    /// Set when the last free spin is used, so that spin's end can open the no-free-spins window.
    /// </summary>
    bool _freeSpinsEnded;
    private bool streakIsDone; // no more spins after timer stops
    private long pivotSpinMilis; // time when the first spin made after previous streak end
    private int spinStreakCount; // count of spins made in streak

    private static int _numberOfSpins = 1;
    /// <summary>
    /// While a cooldown runs, Update refreshes the countdown at most every half second.
    /// </summary>
    private float timerUpdFrequency = 0.5f;
    private float nextUpdTimer = 0;

    static WheelController()
    {
        // default gives the enum's zero-valued member as the log level.
        Log.Level = default(UnityLogger.LogLevel);
    }

    public WheelController()
    {
        // FreeSpinRefillSpan is the wait before the next batch of free spins: 8 minutes, or 480000 ms.
        System.TimeSpan span = new System.TimeSpan(0, 0, 8, 0);// 8 minutes
        FreeSpinRefillSpan = (long)span.TotalMilliseconds;
    }


    void Awake()
    {
        // Destroys only this component, not its GameObject, when another instance is already
        // registered.
        if (I != null && I != this)
            Destroy(this);
        else
            I = this;
    }

    void Start()
    {
        // Mismatched arrays abort Start before labels are filled, before the free-spin refill and
        // before the cooldown is restored.
        if (sectorLabels.Length != sectorWins.Length)
        {
            Debug.LogError("Label length and sectors must be equal");
            return;
        }

        for (int i = 0; i < sectorLabels.Length; i++)
        {
            sectorLabels[i].text = sectorWins[i].ToString();
        }

        // A first launch stores the time, so the first refill comes one full span later.
        if (!PlayerPrefs.HasKey(LastFreeSpinTime))
        {
            LastSpinTimeMilis = CurrentTimeMilis();
        }

        // if enough time has passed since the last spin, give additional free spins
        if (CurrentTimeMilis() - LastSpinTimeMilis > FreeSpinRefillSpan)
        {
            // Refills are checked only here, so they happen when the wheel starts, not while it
            // stays open; the stored time marks the last refill, not the last spin. A value 10
            // minutes old exceeds the 8-minute span and adds 3 spins to any left.
            LastSpinTimeMilis = CurrentTimeMilis();
            FreeSpinCount += FreeSpinReward;
        }

        // if timer is still running at the start, consider streak as done
        if (!StreakTimerIsOver())
        {
            // StreakTimerIsOver is false only when a cooldown start is stored and time remains, so
            // a restart does not clear the wait.
            streakIsDone = true;
        }
    }

    void OnEnable()
    {
        // Both handlers are removed in OnDisable, so neither outlives the enabled state.
        UpdateFundsLabel();
        Wheel.OnSpinOver += OnSpinOver;
        RpgData.OnBalanceChanged += UpdateFundsLabel; 
    }

    void OnDisable()
    {
        Wheel.OnSpinOver -= OnSpinOver;
        RpgData.OnBalanceChanged -= UpdateFundsLabel;
    }

    void OnApplicationQuit()
    {
        // Disables every active MonoBehaviour found, which runs their OnDisable handlers and
        // unsubscribes events before shutdown.
        var comps = FindObjectsOfType<MonoBehaviour>();
        foreach (var comp in comps)
        {
            comp.enabled = false;
        }
    }

    void Update()
    {
        // Nothing ticks while the wheel is hidden; the countdown is computed from the stored start
        // time, so it is correct again when shown.
        if (!Wheel.gameObject.activeSelf)
            return;

        if (CooldownTime())
        {
            // Pushing nextUpdTimer half a second ahead limits SetTimer to about two calls per
            // second.
            nextUpdTimer = Time.time + timerUpdFrequency;
            SetTimer();
        }
    }

    public override void Close()
    {
        Debug.LogFormat("[{0}] : Close", this.name);
        base.Close();
        GlobalAudioManager.StopSound("spinning_wheel");
    }

    bool CooldownTime()
    {
        return streakIsDone && Time.time > nextUpdTimer;
    }

    public void ResetTimer()
    {
        // Clearing the stored start too makes StreakTimerIsOver true after a later restart; the
        // streak count and pivot start over.
        SpinStreakTimeMilis = 0;
        streakIsDone = false;
        pivotSpinMilis = 0;
        spinStreakCount = 0;
        spinBtnTimerText.text = "SPIN";
    }

    bool StreakTimerIsOver()
    {
        // Zero means no cooldown was stored or it was reset.
        if (SpinStreakTimeMilis == 0)
            return true;
        return GetTimerSecondsLeft() <= 0;
    }
    int GetTimerSecondsLeft()
    {
        var elapsedMilis = CurrentTimeMilis() - SpinStreakTimeMilis;
        // With 2 minutes and 45 s elapsed: 120 - 45 = 75 s left; elapsed time is truncated to
        // whole seconds, and the result goes negative once the wait is past.
        return minutesBetweenStreaks * 60 - GetSecondsFromMilis(elapsedMilis);
    }

    void SetTimer()
    {
        var secsLeft = GetTimerSecondsLeft();
        // One second is taken off before display, so 75 s left shows "01: 14", and the timer
        // resets once 1 s or less remains.
        secsLeft--;
        if (secsLeft <= 0)
        {
            ResetTimer();
            return;
        }
        var mins = secsLeft / 60;
        var timerText = mins.ToString("D2") + ": " + (secsLeft % 60).ToString("D2");
        spinBtnTimerText.text = timerText;
        cooldownWindowTimerText.text = timerText;
    }

    public void Spin()
    {
        // During a cooldown no spin happens; only the waiting window opens, if one is assigned.
        if (streakIsDone)
        {
            if (waitingWindow != null)
            {
                waitingWindow.SetActive(true);
            }
            return;
        }
        if (FreeSpinCount > 0)
        {
            FreeSpinCount--;
            // Using the last free spin clears the streak, so the cooldown count starts fresh.
            if (FreeSpinCount == 0)
            {
                pivotSpinMilis = 0;
                spinStreakCount = 0;
                _freeSpinsEnded = true;
            }
            UpdateSpinsCountLabel();
            AnalyticsController.TrackFreeSpin();
            SpinInternal(); // No extra luck on free spins
        }
        else
        {
            if (HasMoney())
            {
                priceLabel.color = enoughFundsColor;
                RpgData.ReduceCoins(SpinPrice);
                // GeneralSpinCount rises in SpinInternal for every spin, free ones included, so
                // free spins also use up the boosted paid spins.
                if (GeneralSpinCount < LuckySpins)
                {
                    SpinInternal(UnityEngine.Random.Range(4, 8)); // give boosted chances
                }
                else
                {
                    SpinInternal(); // no extra luck
                }

                AnalyticsController.TrackPaidSpin();
            }
            else
            {
                priceLabel.color = lackingFundsColor;
                // With too few coins, the offer window opens only on the first attempt per
                // session; later attempts only recolor the price.
                if (!OfferWindowOpened)
                {
                    OfferWindowOpened = true;
                    moreCoinsOfferWindow.SetActive(true);
                }
            }
        }
        // Runs after the count may have reached zero, switching "Free" to the price.
        CheckPriceLabel();
    }

    void SpinInternal(int index = -1)
    {
        Wheel.TurnWheel(index);
        // Stays locked until OnSpinOver re-enables it, so a second spin cannot start mid-turn.
        spinButton.interactable = false;
        controller.StartSpinning();
        // This persisted total drives the lucky-spin check in Spin.
        GeneralSpinCount += 1;
        // sound
        GlobalAudioManager.StopSound("spinning_wheel");
        // Any playing copy of the sound is stopped before it is started again.
        GlobalAudioManager.PlaySound("spinning_wheel");
    }

    public override void OnOpened()
    {
        UpdateSpinsCountLabel();
        CheckPriceLabel();
        if (HasMoney())
        {
            priceLabel.color = enoughFundsColor;
        }
        else
        {
            priceLabel.color = lackingFundsColor;
        }

    }

    /// <summary>
    /// Same label refresh as OnOpened, after activating the wheel object.
    /// </summary>
    public void OpenWheelWindow()
    {
        Wheel.gameObject.SetActive(true);

        UpdateSpinsCountLabel();
        CheckPriceLabel();
        if (HasMoney())
        {
            priceLabel.color = enoughFundsColor;
        }
        else
        {
            priceLabel.color = lackingFundsColor;
        }
    }

    void CheckPriceLabel()
    {
        if (FreeSpinCount > 0)
        {
            priceLabel.text = "Free";
        }
        else
        {
            priceLabel.text = SpinPrice.ToString();
        }
    }

    void OnSpinOver(int sector)
    {
        // The prize is paid before the streak is updated, and the streak changes only when no free
        // spins are left.
        GiveReward(sector);
        if (_freeSpinsEnded)
        {
            _freeSpinsEnded = false;
            StartCoroutine(ShowFreeSpinTimeWindow());
        }
        // The last free spin leaves the count at zero and pivotSpinMilis at 0, so that spin's huge
        // time difference makes it the first of a new streak.
        if (FreeSpinCount == 0)
        {
            IncreaseSpinStreak();
        }
        // Equality means the cooldown starts on exactly the maxSpinsRaw-th counted spin; Spin then
        // refuses until ResetTimer clears the count.
        if (spinStreakCount == maxSpinsRaw)
        {
            SpinStreakTimeMilis = CurrentTimeMilis();
            streakIsDone = true;
        }
        spinButton.interactable = true;
        // When the cooldown has just begun, nextUpdTimer is still in the past, so the waiting
        // window opens at once.
        if (CooldownTime() && waitingWindow != null)
        {
            waitingWindow.SetActive(true);
        }
    }

    public void SkipWithAds()
    {
        // The cooldown clears as soon as the video is requested; the video grants nothing itself,
        // since ShowRewardedVideo sets Reward.NONE.
        if (AdsController.Instance != null && AdsController.Instance.IsVideoAdsAvailable())
        {
            Debug.Log("Showing video and skipping waiting");
            AdsController.Instance.ShowRewardedVideo();
            ResetTimer();
            AnalyticsController.TrackSkipWithVideo();
        }
        else
        {
            Debug.LogError("[WheelController]: Reward video not available at the moment");
        }
        // The waiting window closes whether or not a video was available.
        waitingWindow.SetActive(false);
    }

    int GetSecondsFromMilis(long milis)
    {
        // Integer division truncates: 1999 ms counts as 1 s.
        return (int)(milis / 1000);
    }

    void IncreaseSpinStreak()
    {
        var currTime = CurrentTimeMilis();
        var timeDiff = currTime - pivotSpinMilis;
        // Whole minutes are truncated, so 119999 ms counts as 1 minute and is still inside a
        // 2-minute bound.
        if (GetMinutesFromMilis(timeDiff) >= streakBoundsMinutes)
        {
            pivotSpinMilis = currTime;
            spinStreakCount = 1;
        }
        else
        {
            spinStreakCount++;
        }
    }

    int GetMinutesFromMilis(long milis)
    {
        return (int)(milis / 60000);
    }

    IEnumerator ShowFreeSpinTimeWindow()
    {
        // The no-free-spins window opens one second after the spin ends.
        yield return new WaitForSeconds(1);
        NoFreeSpinsWindow.SetActive(true);
    }

    void GiveReward(int sector)
    {
        // sector must lie in 1..sectorWins.Length; any other value falls outside the array.
        var index = sector - 1;
        var win = sectorWins[index];
        winCoinsLabel.text = win.ToString();
        RpgData.AddCoins(win);
    }

    bool HasMoney()
    {
        // Exactly SpinPrice (100) coins is enough.
        return RpgData.CoinsAmount >= SpinPrice;
    }

    void UpdateFundsLabel()
    {
        balanceLabel.text = RpgData.CoinsAmount.ToString();
    }

    void UpdateSpinsCountLabel()
    {
        Log.InfoF("Free spins left: {0}", FreeSpinCount);
        freeSpinCounterLabel.text = FreeSpinCount.ToString();
    }

    public static int FreeSpinCount
    {
        get 
        {
            // A missing key reads as 0, so a fresh install has no free spins until a later Start
            // grants a refill.
            return PlayerPrefs.GetInt(FreeSpinCounterKey);
        }
        set
        {
            PlayerPrefs.SetInt(FreeSpinCounterKey, value);
        }
    }

    // milisseconds
    long LastSpinTimeMilis
    {
        get
        {
            // The value is stored as a string because PlayerPrefs has no long type; when missing
            // it falls back to now.
            return long.Parse(PlayerPrefs.GetString(LastFreeSpinTime, 
                    TimelineUtils.CurrentTimeMilis().ToString()));
        }
        set
        {
            PlayerPrefs.SetString(LastFreeSpinTime, value.ToString());
        }
        
    }

    // milisseconds
    long SpinStreakTimeMilis
    {
        get
        {
            // Defaults to "0", which StreakTimerIsOver reads as no cooldown.
            return long.Parse(PlayerPrefs.GetString(SpinStreakTimeKey, "0"));
        }
        set
        {
            PlayerPrefs.SetString(SpinStreakTimeKey, value.ToString());
        }
    }

    int GeneralSpinCount
    {
        get
        {
            return PlayerPrefs.GetInt(GameCountKey, 0);
        }
        set
        {
            PlayerPrefs.SetInt(GameCountKey, value);
        }
    }

    public void OpenShop()
    {
        if (ShopUIController.Instance != null)
        {
            ShopUIController.Instance.Open();
        }
    }

    long CurrentTimeMilis()
    {
        // Every stored time above is written and compared in this clock's milliseconds.
        return TimelineUtils.CurrentTimeMilis();
    }
}
