/*
 * Every value is read and written through RpgDataUtils under a string key. Coins, meat, name,
 * volumes, sensitivity, price and multiplier keep a static cache with a "not loaded" sentinel (-1
 * or null). The cache fills on first read and is overwritten by each set, while the remaining
 * properties hit storage on every access. Boolean flags are stored as 0/1 ints, and several are
 * inverted so that 0, the default for a missing key, means true. Kill, cub and home-item changes
 * are reported through MissionType-tagged events, and AddKilled chains into TotalKilled so one
 * kill raises several notifications.
 */
using System.Text;
using Velnotia;
using RpgDataUtils = LocalStorage;
using UnityEngine;

/// <summary>
/// Static store of player progress and settings, each value kept under a fixed "velnotia_" key
/// through RpgDataUtils; setters notify the matching listener so missions and menus can update.
/// </summary>
public class RpgData
{
    #region StaticData
    /// <summary>
    /// Each setter that raises one of these events does so synchronously after the new value is
    /// stored, so a handler that reads the property back already sees the update.
    /// </summary>
    public static System.Action OnBalanceChanged;
    public static System.Action OnDoublerChanged;
    public static System.Action OnPotionsChanged;
    public static System.Action OnMusicChanged;
    public static System.Action OnSoundChanged;
    public static System.Action OnCameraModeChanged;
    public static System.Action OnQualityLevelChanged;
    public static System.Action OnPlayerNameChanged;
    public static System.Action OnMeatCountChanged;
    public static System.Action OnRate;
    public static System.Action OnChangeSensitivity;

    public static System.Action<string> OnKilledNamedEnemy;
    public static System.Action<MissionType> OnMissionStatsChanged;
    public static System.Action<HomeItemType> OnHomeItemBought;
    /// <summary>
    /// The int argument is the new running kill total, not the number just killed.
    /// </summary>
    public static System.Action<MissionType,int> OnKillEnemy;

    /// <summary>
    /// Read-only here, and only a stored value of exactly 1 counts as purchased; any other number
    /// reads as false.
    /// </summary>
    public static bool PurchasedSeasonPass
    {
        get
        {
            return RpgDataUtils.GetInt("velnotia_seasonPass", 0) == 1;
        }
    }

    /// <summary>
    /// -1 means "not loaded yet": the getter reads storage whenever the cache is negative, so a
    /// negative balance is re-read on every access rather than cached.
    /// </summary>
    static int _coinsAmountCache = -1;
    public static int CoinsAmount
    {
        get
        {
            if (_coinsAmountCache < 0)
                _coinsAmountCache = RpgDataUtils.GetInt("velnotia_playercoins", 0);

            return _coinsAmountCache;
        }
        // Private so the balance only moves through AddCoins and ReduceCoins; the cache is updated
        // before the write and the event so handlers get the new value without a storage read.
        private set
        {
            _coinsAmountCache = value;
            
            RpgDataUtils.SetInt("velnotia_playercoins", value);
            
            if (OnBalanceChanged != null)
                OnBalanceChanged();
        }
    }
    #endregion

    #region CoinsUT
    public static int AddCoins(int number)
    {
        // The award is scaled by the current multiplier, e.g. 10 coins with a multiplier of 2 adds
        // 20; with the default of 1 the amount is unchanged.
        int temp = number * MultyplierCoinsAndExperience;
        // The compound assignment goes through the getter, then the private setter, so each call
        // persists once and raises OnBalanceChanged once.
        CoinsAmount += temp;

        return CoinsAmount;
    }
    public static int ReduceCoins(int number)
    {
        // No balance check is made here, so callers compare against CoinsAmount first if the
        // balance must stay non-negative.
        CoinsAmount -= number;
        return CoinsAmount;
    }
    #endregion

    #region MeatUT
    /// <summary>
    /// On first run both the count and the maximum default to 15, so a new player starts full.
    /// </summary>
    static int _meatCountCache = -1;
    public static int MeatCount
    {
        get
        {
            if (_meatCountCache < 0)
                _meatCountCache = RpgDataUtils.GetInt("velnotia_meatcount", 15);

            return _meatCountCache;
        }
        private set
        {
            _meatCountCache = value;

            RpgDataUtils.SetInt("velnotia_meatcount", value);

            if (OnMeatCountChanged != null)
                OnMeatCountChanged();
        }
    }
    public static int AddMeat(int count)
    {
        int temp = MeatCount + count;

        // Caps the result at MeatCountMax: with 12 meat and max 15, adding 2 stores 14, but adding
        // 5 (sum 17) stores 15. A negative count such as -3 gives 9, which passes the check and is
        // stored.
        if(temp <= MeatCountMax && MeatCount >= 0)
            MeatCount = temp;
        else
            MeatCount = MeatCountMax;

        return MeatCount;
    }

    public static int ReduceMeat(int count)
    {
        // All-or-nothing: with 3 meat, reducing by 5 leaves 3 unchanged, so a caller can tell from
        // the returned count whether the reduction happened.
        if(MeatCount-count >= 0)
            MeatCount -= count;

        return MeatCount;
    }

    static int _meatCountMaxCache = -1;
    public static int MeatCountMax
    {
        get
        {
            if (_meatCountMaxCache < 0)
                _meatCountMaxCache = RpgDataUtils.GetInt("velnotia_meatcount_max", 15);

            return _meatCountMaxCache;
        }
        // Public, unlike MeatCount's setter; it raises the same OnMeatCountChanged event but does
        // not lower a current count that is above the new maximum.
        set
        {
            _meatCountMaxCache = value;

            RpgDataUtils.SetInt("velnotia_meatcount_max", value);

            if (OnMeatCountChanged != null)
                OnMeatCountChanged();
        }
    }

    /// <summary>
    /// null is the "not loaded" marker, so after PlayerName is set to null the next read goes back
    /// to storage, which returns an empty string when the key is missing.
    /// </summary>
    private static string _playerNameCache = null;

    public static string PlayerName
    {
        get
        {
            if (_playerNameCache == null)
            {
                _playerNameCache = RpgDataUtils.GetString("velnotia_player_name", string.Empty);
            }
            return _playerNameCache;
        }
        set
        {
            RpgDataUtils.SetString("velnotia_player_name", value);

            _playerNameCache = value;

            if (OnPlayerNameChanged != null)
                OnPlayerNameChanged();
        }
    }
    #endregion

    #region SoundMusic

    /// <summary>
    /// The volume caches use -1 because valid levels are non-negative; sound defaults to 0.5 and
    /// music to 0.3 when nothing has been saved.
    /// </summary>
    private static float _soundLvlCache = -1;
    public static float SoundLevel
    {
        get
        {
            if (_soundLvlCache < 0)
            {
                _soundLvlCache = RpgDataUtils.GetFloat("velnotia_sound_level", 0.5f);
            }

            return _soundLvlCache;
        }
        set
        {
            _soundLvlCache = value;

            RpgDataUtils.SetFloat("velnotia_sound_level", value);

            OnSoundChanged();
        }
    }


    private static float _musicLvlCache = -1;
    public static float MusicLevel
    {
        get
        {
            if (_musicLvlCache < 0)
                _musicLvlCache = RpgDataUtils.GetFloat("velnotia_music_level", 0.3f);

            return _musicLvlCache;
        }
        set
        {
            _musicLvlCache = value;

            RpgDataUtils.SetFloat("velnotia_music_level", value);

            OnMusicChanged();
        }
    }

    #endregion

    #region Camera
    public static bool IsCameraFixed
    {
        get
        {
            // Inverted flag: a stored 0, including a missing key, means the camera is fixed, so
            // fixed is the default and setting true writes 0.
            return (RpgDataUtils.GetInt("velnotia_is_camera_fixed", 0) == 0);
        }
        set
        {
            RpgDataUtils.SetInt("velnotia_is_camera_fixed", value ? 0 : 1);

            OnCameraModeChanged();
        }
    }
    #endregion

    #region QualityLevel
    public static QualityController.LevelOfQuality QualityLevel
    {
        get
        {
            // The stored int is cast straight to the enum with no range check; with nothing saved
            // this yields the member whose value is 0.
            return (QualityController.LevelOfQuality)RpgDataUtils.GetInt("velnotia_quality_level", 0);
        }
        set
        {
            RpgDataUtils.SetInt("velnotia_quality_level", (int)value);

            if (OnQualityLevelChanged != null)
                OnQualityLevelChanged();
        }
    }
    #endregion

    #region TurnSens

    private static float _turnSensCache = -1;
    public static float TurnSensitivity
    {
        get
        {
            if (_turnSensCache < 0)
            {
                _turnSensCache = RpgDataUtils.GetFloat("velnotia_turn_sensitivity", 0.5f);
            }

            return _turnSensCache;
        }

        set
        {
            // Unlike the coin and volume setters, storage is written before the cache here; either
            // order leaves both holding the same value before the event fires.
            RpgDataUtils.SetFloat("velnotia_turn_sensitivity", value);

            _turnSensCache = value;

            if (OnChangeSensitivity != null)
                OnChangeSensitivity();
        }
    }
    #endregion

    #region ExperienceAndMultyplierForCoins
    private static int _priceForCubCache = -1;
    public static int PriceForCub
    {
        get
        {
            if (_priceForCubCache < 0)
            {
                _priceForCubCache = RpgDataUtils.GetInt("velnotia_price_for_cub", 500);
            }
            return _priceForCubCache;
        }
        set
        {
            // No event is raised for a price change, so anything showing the price must re-read
            // it.
            _priceForCubCache = value;
            RpgDataUtils.SetInt("velnotia_price_for_cub", value);
        }
    }

    private static int _coinsMultCache = -1;
    /// <summary>
    /// AddCoins reads this on each call, so a change applies only to coins awarded afterwards.
    /// </summary>
    public static int MultyplierCoinsAndExperience
    {
        get
        {
            if (_coinsMultCache < 0)
                _coinsMultCache = RpgDataUtils.GetInt("velnotia_coins_multyplier", 1);

            return _coinsMultCache;
        }
        set
        {
            RpgDataUtils.SetInt("velnotia_coins_multyplier", value);

            _coinsMultCache = value;

            if(OnDoublerChanged != null)
                OnDoublerChanged();
        }
    }
    #endregion

    #region Home
    public static void OpenHomeElement(HomeItemType homeItemType)
    {
        // The key embeds the enum member's name, e.g. "velnotia_decor_ISLAND_FISH_NET", so
        // renaming a HomeItemType member loses its saved unlock.
        RpgDataUtils.SetInt("velnotia_decor_" + homeItemType.ToString(), 1);

        // Four items map to their unlock missions. ISLAND_FISH_NET and any unlisted item raise no
        // mission update, but still reach OnHomeItemBought below.
        switch(homeItemType)
        {
            case HomeItemType.ISLAND_DECOR_LAGUNA:
                OnMissionStatsChanged(MissionType.OPEN_LAGUNA);
                break;
            case HomeItemType.ISLAND_DECOR_SKELETON:
                OnMissionStatsChanged(MissionType.OPEN_SKELETON);
                break;
            case HomeItemType.ISLAND_BRIDGE_SECOND_FLOOR:
                OnMissionStatsChanged(MissionType.SECOND_FLOOR);
                break;
            case HomeItemType.ISLAND_ROCK_ISLAND:
                OnMissionStatsChanged(MissionType.OPEN_ROCK);
                break;
            case HomeItemType.ISLAND_FISH_NET:
                break;
        }

        if(OnHomeItemBought != null)
            OnHomeItemBought(homeItemType);
    }

    /// <summary>
    /// Reads the same name-based key that OpenHomeElement writes; only a stored 1 counts as
    /// unlocked.
    /// </summary>
    public static bool IsHomeElementUnlocked(HomeItemType type)
    {
        return RpgDataUtils.GetInt("velnotia_decor_" + type.ToString(), 0) == 1;
    }
    #endregion

    #region Enemies
    /// <summary>
    /// Not cached, so every read and every += in AddKilled goes to storage.
    /// </summary>
    public static int TotalKilled
    {
        get
        {
            return RpgDataUtils.GetInt("velnotia_killed_total_killed", 0);
        }
        set
        {
            RpgDataUtils.SetInt("velnotia_killed_total_killed", value);

            if(OnKillEnemy != null)
            {
                // Both kill missions receive the same new total, and each listener decides from
                // that number whether its target is met.
                OnKillEnemy(MissionType.KILLED_FIRST, value);
                OnKillEnemy(MissionType.KILLED_20, value);
            }
        }
    }
    public static void AddKilled(ItemName name, int count = 1)
    {
        // Read-modify-write on a per-enemy counter keyed by name.name, starting from 0 for an
        // enemy never killed.
        RpgDataUtils.SetInt("velnotia_killed_" + name.name, GetKilled(name) + count);

        if (OnKilledNamedEnemy != null)
            OnKilledNamedEnemy(name.name);

        // Runs last, so the named-enemy event fires before the total is raised and OnKillEnemy
        // sees the total including this kill.
        TotalKilled += count;
    }
    public static int GetKilled(ItemName name)
    {
        return RpgDataUtils.GetInt("velnotia_killed_" + name.name, 0);
    }
    #endregion

    #region ComplexWorkTime
    /// <summary>
    /// Cub counters are uncached totals; each write notifies its mission type, and the listener
    /// reads the value back through the getter.
    /// </summary>
    public static int TotalCubsRised
    {
        get
        {
            return RpgDataUtils.GetInt("velnotia_total_cubs_rised", 0);
        }

        set
        {
            RpgDataUtils.SetInt("velnotia_total_cubs_rised", value);

            if (OnMissionStatsChanged != null)
                OnMissionStatsChanged(MissionType.RISE_CUB);
        }
    }
    public static int TotalCubsReleased
    {
        get
        {
            return RpgDataUtils.GetInt("velnotia_total_cubs_released", 0);
        }

        set
        {
            RpgDataUtils.SetInt("velnotia_total_cubs_released", value);

            if (OnMissionStatsChanged != null)
                OnMissionStatsChanged(MissionType.RELEASE_CUB);
        }
    }
    public static bool Tutorial
    {
        get
        {
            // Any positive stored value counts as completed, though the setter only ever writes 0
            // or 1.
            return RpgDataUtils.GetInt("velnotia_tutorial_completed", 0) > 0;
        }

        set
        {
            RpgDataUtils.SetInt("velnotia_tutorial_completed", value ? 1 : 0);
            
            if (OnMissionStatsChanged != null)
                OnMissionStatsChanged(MissionType.TUTORIAL);
        }
    }
    public static bool FindMate
    {
        get
        {
            return RpgDataUtils.GetInt("velnotia_find_mate", 0) > 0;
        }

        set
        {
            RpgDataUtils.SetInt("velnotia_find_mate", value ? 1 : 0);

            if (OnMissionStatsChanged != null)
                OnMissionStatsChanged(MissionType.FIND_MATE);
        }
    }
    #endregion

   #region MiscellaneousData
    /// <summary>
    /// Inverted like IsCameraFixed: a missing key reads as the first visit, and setting false
    /// writes 1.
    /// </summary>
    public static bool IsFirstTimeAtHome
    {
        get
        {
            return RpgDataUtils.GetInt("velnotia_first_time_home", 0) == 0;
        }

        set
        {
            RpgDataUtils.SetInt("velnotia_first_time_home", value ? 0 : 1);
        }
    }
    public static bool IsAlreadyReached50Lvl
    {
        get
        {
            return RpgDataUtils.GetInt("velnotia_is_reached_50", 0) == 1;
        }
        set
        {
            RpgDataUtils.SetInt("velnotia_is_reached_50", value ? 1 : 0);
        }
    }
    public static bool IsAlreadyReached100Lvl
    {
        get
        {
            return RpgDataUtils.GetInt("velnotia_is_reached_100", 0) == 1;
        }
        set
        {
            RpgDataUtils.SetInt("velnotia_is_reached_100", value ? 1 : 0);
        }
    }
    public static bool IsBuyForRealMoney
    {
        get
        {
            return RpgDataUtils.GetInt("velnotia_had_bought", 0) == 1;
        }
        set
        {
            RpgDataUtils.SetInt("velnotia_had_bought", value ? 1 : 0);
        }
    }

    public static bool IsFirstTimeLoadedGame
    {
        get
        {
            return RpgDataUtils.GetInt("velnotia_rpg_first_time_loaded_game", 0) == 0;
        }
        set
        {
            RpgDataUtils.SetInt("velnotia_rpg_first_time_loaded_game", value ? 0 : 1);
        }
    }
    
    /// <summary>
    /// Defaults to 1, so hunting with family is on until explicitly turned off.
    /// </summary>
    public static bool IsHuntingWithFamily
    {
        get
        {
            return RpgDataUtils.GetInt("velnotia_rpg_hunting_with_family", 1) == 1;
        }
        set
        {
            RpgDataUtils.SetInt("velnotia_rpg_hunting_with_family", value ? 1 : 0);
        }
    }

    public static bool IsRated
    {
        get
        {
            return RpgDataUtils.GetInt("velnotia_is_game_rated", 0) == 1;
        }

        set
        {
            RpgDataUtils.SetInt("velnotia_is_game_rated", value ? 1 : 0);

            if (OnRate != null)
                OnRate();
        }
    }
    public static bool IsGameTutorialEnded
    {
        get
        {
            return RpgDataUtils.GetInt("velnotia_rpg_stats_tutorial", 0) != 0;
        }

        set
        {
            RpgDataUtils.SetInt("velnotia_rpg_stats_tutorial", value ? 1 : 0);
        }
    }

	/// <summary>
	/// Inverted storage: a stored 0 or a missing key means true, so this flag and IsBloodMode below
	/// both default to true.
	/// </summary>
	public static bool IsPlayerBoy
    {
        get
        {
            return RpgDataUtils.GetInt("velnotia_is_player_boy", 0) == 0;
        }

        set
        {
            RpgDataUtils.SetInt("velnotia_is_player_boy", value ? 0 : 1);
        }
    }

    public static bool IsBloodMode
    {
        get
        {
            return RpgDataUtils.GetInt("velnotia_is_blood_mod", 0) == 0;
        }

        set
        {
            RpgDataUtils.SetInt("velnotia_is_blood_mod", value ? 0 : 1);
        }
    }
    #endregion

    #region OBSOLETED
    /// <summary>
    /// These obsolete values are read from storage on every access, and both potion setters raise
    /// the shared OnPotionsChanged event.
    /// </summary>
    [System.Obsolete("Used in Warrior Saga")]
    public static int HealthPotionAmount
    {
        get
        {
            return RpgDataUtils.GetInt("velnotia_playerhealthpotions", 0);
        }
        set
        {
            RpgDataUtils.SetInt("velnotia_playerhealthpotions", value);
            if (OnPotionsChanged != null) OnPotionsChanged(); 
        }
    }

    [System.Obsolete("Used in Warrior Saga")]
    public static int ManaPotionAmount
    {
        get
        {
            return RpgDataUtils.GetInt("velnotia_playermanapotions", 0);
        }
        set
        {
            RpgDataUtils.SetInt("velnotia_playermanapotions", value);
            if (OnPotionsChanged != null) OnPotionsChanged(); 
        }
    }

    [System.Obsolete("Used in Warrior Saga")]
    public static string CurrentWeaponName
    {
        get
        {
            return RpgDataUtils.GetString("velnotia_playerweapon", string.Empty);
        }
        set
        {
            RpgDataUtils.SetString("velnotia_playerweapon", value);
        }
    }
    #endregion

    /// <summary>
    /// Goes to PlayerPrefs directly instead of RpgDataUtils. GetInt without a default returns 0 for
    /// a missing key, so this reads false until set.
    /// </summary>
    public static bool IsFirstTimeLevelUpEnded
    {
        get
        {
            return PlayerPrefs.GetInt("velnotia_rpg_first_time_level_up") != 0;
        }

        set
        {
            PlayerPrefs.SetInt("velnotia_rpg_first_time_level_up", value ? 1 : 0);
        }
    }
}
