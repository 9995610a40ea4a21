/*
 * Sends game events to Tapjoy through static methods. Most of them fix a category and an event
 * name and report a count of 1 through Trackevent. The static constructor connects on first use,
 * and every send connects again if Tapjoy reports no connection, so callers never connect
 * themselves. Methods that attach a string value call Tapjoy's value overload directly.
 */
using TapjoyUnity;

namespace Velnotia
{
    public class AnalyticsController
    {
        /// <summary>
        /// Category values shared by the event methods; Tapjoy receives the string, not the
        /// constant name, so LOCATION sends "Destination".
        /// </summary>
        private const string JOYTCASINO = "JOYCASINO";
        private const string CUB_NAMES = "Cub_names";
        private const string ENGAGEMENT = "Engagement";
        private const string CUSTOMIZE_HERO = "Customize_hero";
        private const string DESERT = "Desert";
        private const string CUBS = "Cubs";
        private const string HOME_ELEMENTS = "Home_elements";
        private const string QUEST = "Quest";
        private const string SOCIAL = "Social";
        private const string PLAYER = "Player";
        private const string LOCATION = "Destination";
        private const string ADS = "Ads";
        private const string TABS = "Tabs";
        private const string LANGUAGE = "Language";
        private const string SKINS = "Skins";
        private const string SHOP = "Shop";
        private const string SPECIAL = "Special";
        private const string SKILS = "Skils";
        private const string TUTORIAL = "Tutorial";
        private const string CROSSPROMO = "Crosspromo";
        private const string VELNOTIA_SPECIAL_DEBUD = "Velnotia_special_debug";


        /// <summary>
        /// Runs once before the first static member is used, so the first event already has a
        /// connection attempt behind it.
        /// </summary>
        static AnalyticsController()
        {
            Connect();
        }

        static void Connect()
        {
            // Guarded so the connect call made before every send does nothing while already
            // connected.
            if (!Tapjoy.IsConnected)
            {
                Tapjoy.Connect();
            }
        }

        /// <summary>
        /// count defaults to 1, so each call records one occurrence; Connect runs first in case the
        /// link dropped or never completed.
        /// </summary>
        static void Trackevent(string category, string name, int count = 1)
        {
            Connect();
            Tapjoy.TrackEvent(category, name, count);
        }

        /// <summary>
        /// Reports the player's level as a user property rather than as an event.
        /// </summary>
        public static void SetUserLevel(int level)
        {
            Connect();
            Tapjoy.SetUserLevel(level);
        }

        /// <summary>
        /// Destination events name the area entered: "Home" here, "Desert" for the reverse trip.
        /// </summary>
        public static void FromDesertToHome()
        {
            Trackevent(LOCATION, "Home");
        }

        public static void FromHomeToDesert()
        {
            Trackevent(LOCATION, DESERT);
        }

        /// <summary>
        /// Sends a fixed event in its own debug category.
        /// </summary>
        public static void VelnotiaDebug()
        {
            Trackevent(VELNOTIA_SPECIAL_DEBUD, "Can_send_event");
        }

        public static void PlayerDied()
        {
            Trackevent(PLAYER, "died");
        }

        /// <summary>
        /// Uses the value overload: the cub name goes in as the first string parameter, the second
        /// is null and the value is 0.
        /// </summary>
        public static void SaveCubName(string name)
        {
            Connect();
            Tapjoy.TrackEvent(CUB_NAMES, "names", name, null, 0);
        }

        /// <summary>
        /// All ad events share the "Ads" category and differ only by event name.
        /// </summary>
        public static void UnityAdsShown()
        {
            Trackevent(ADS, "unity_ads");
        }

        /// <summary>
        /// The death-screen choice is split into separate "watch" and "dont_watch" events.
        /// </summary>
        public static void WatchVideoAfterDeath()
        {
            Trackevent(ADS, "watch");
        }

        public static void DontWatchVideoAfterDeath()
        {
            Trackevent(ADS, "dont_watch");
        }

        public static void WatchForFood()
        {
            Trackevent(ADS, "for_food");
        }

        /// <summary>
        /// Engagement events cover the rate prompt (shown, accepted, declined) and the more-games
        /// link.
        /// </summary>
        public static void RateGame()
        {
            Trackevent(ENGAGEMENT, "rate_us");
        }

        public static void DontRateGame()
        {
            Trackevent(ENGAGEMENT, "no_rate");
        }

        public static void RateWindowShown()
        {
            Trackevent(ENGAGEMENT, "rate_us_show");
        }

        public static void MoreGames()
        {
            Trackevent(ENGAGEMENT, "more_games");
        }

        /// <summary>
        /// Generic language-change event; the methods below send the chosen language as its own
        /// event name in the same category.
        /// </summary>
        public static void ChangeLanguage()
        {
            Trackevent(LANGUAGE, "change_language");
        }

        public static void ChangeChinese()
        {
            Trackevent(LANGUAGE, "Chinese");
        }

        public static void ChangeEnglish()
        {
            Trackevent(LANGUAGE, "English");
        }

        public static void ChangeSpanish()
        {
            Trackevent(LANGUAGE, "Spanish");
        }

        public static void ChangeRussian()
        {
            Trackevent(LANGUAGE, "Russian");
        }

        public static void ChangeUkrainian()
        {
            Trackevent(LANGUAGE, "Ukrainian");
        }

        /// <summary>
        /// Tab events send the tab name; SkinsTab reuses the SKINS value "Skins" as its name.
        /// </summary>
        public static void CharacterTab()
        {
            Trackevent(TABS, "Character");
        }

        public static void AcademiaTab()
        {
            Trackevent(TABS, "Academia");
        }

        public static void MissionTab()
        {
            Trackevent(TABS, "Missions");
        }

        public static void SettingsTab()
        {
            Trackevent(TABS, "Settings");
        }

        public static void SkinsTab()
        {
            Trackevent(TABS, SKINS);
        }

        /// <summary>
        /// The skin id becomes the string parameter, so id 7 is sent as "7" under category and
        /// event "Skins".
        /// </summary>
        public static void PurchaseSkins(int id)
        {
            Connect();
            Tapjoy.TrackEvent(SKINS, SKINS, id.ToString(), null, 0);
        }

        /// <summary>
        /// Same as PurchaseSkins, but the event name "Skins_Cub" separates cub skins.
        /// </summary>
        public static void PurchaseSkinsCub(int id)
        {
            Connect();
            Tapjoy.TrackEvent(SKINS, "Skins_Cub", id.ToString(), null, 0);
        }

        /// <summary>
        /// Calls the count overload directly with 1, which is what Trackevent would send.
        /// </summary>
        public static void OpenCubSkins()
        {
            Connect();
            Tapjoy.TrackEvent(SKINS, "skins_cub_opened", 1);
        }

        public static void ChangeName()
        {
            Trackevent(CUSTOMIZE_HERO, "change_name");
        }

        public static void StatsOpen()
        {
            Trackevent(CUSTOMIZE_HERO, "Stats_open");
        }

        /// <summary>
        /// The event name is built from the enemy name, so each enemy kind gets its own event:
        /// "jackal" gives "kill_jackal".
        /// </summary>
        public static void KillEnemy(string name)
        {
            Trackevent(DESERT, "kill_" + name);
        }

        public static void KillTotal()
        {
            Trackevent(DESERT, "kill_total");
        }

        /// <summary>
        /// The Desert category also holds the mate-finding and prey-eating events.
        /// </summary>
        public static void FindMate()
        {
            Trackevent(DESERT, "find_mate");
        }

        public static void EatPrey()
        {
            Trackevent(DESERT, "eat_prey");
        }

        /// <summary>
        /// Cub events share the "Cubs" category; event names are sent exactly as written, including
        /// their mixed casing.
        /// </summary>
        public static void ReleaseCub()
        {
            Trackevent(CUBS, "release_cub");
        }

        public static void FeedChildFood()
        {
            Trackevent(CUBS, "feed_child");
        }

        public static void BuyCub()
        {
            Trackevent(CUBS, "buy_cub");
        }

        public static void NotEnoughMoneyBuyCub()
        {
            Trackevent(CUBS, "not_enough_money_buy_cub");
        }

        public static void CubStatsOpen()
        {
            Trackevent(CUBS, "Cub_stats_open");
        }

        public static void CubPlay()
        {
            Trackevent(CUBS, "Cub_play");
        }

        public static void CubFeed()
        {
            Trackevent(CUBS, "Cub_Feed");
        }

        public static void CubHeal()
        {
            Trackevent(CUBS, "Cub_Heel");
        }

        public static void CubSelected()
        {
            Trackevent(CUBS, "Cub_selected");
        }

        public static void OutOfFood()
        {
            Trackevent(CUBS, "No_food");
        }

        /// <summary>
        /// Each home element has a fixed event name here; OpenHomeElement at the end sends the same
        /// category with an enum member's name instead.
        /// </summary>
        public static void SkeletonOpen()
        {
            Trackevent(HOME_ELEMENTS, "skeleton_open");
        }

        public static void RocknOpen()
        {
            Trackevent(HOME_ELEMENTS, "rock_open");
        }

        public static void LagunaOpen()
        {
            Trackevent(HOME_ELEMENTS, "laguna_open");
        }

        public static void ShelterOpen()
        {
            Trackevent(HOME_ELEMENTS, "shelter_open");
        }

        public static void ChickensOpen()
        {
            Trackevent(HOME_ELEMENTS, "chickens_open");
        }

        public static void SecondFloorOpen()
        {
            Trackevent(HOME_ELEMENTS, "second_floor_open");
        }

        public static void MiddleTreeOpen()
        {
            Trackevent(HOME_ELEMENTS, "middle_tree_open");
        }

        public static void StatueOfMasterCheeOpen()
        {
            Trackevent(HOME_ELEMENTS, "statue_master_chee_open");
        }

        public static void TrailerOpen()
        {
            Trackevent(HOME_ELEMENTS, "trailer_open");
        }

        public static void DecorationOneOpen()
        {
            Trackevent(HOME_ELEMENTS, "decoration_one_open");
        }

        public static void DecorationTwoOpen()
        {
            Trackevent(HOME_ELEMENTS, "decoration_two_open");
        }

        public static void SecondSectionOpen()
        {
            Trackevent(HOME_ELEMENTS, "second_section_open");
        }

        /// <summary>
        /// Quest events: quest list opened, reward claimed, quests done.
        /// </summary>
        public static void QuestOpen()
        {
            Trackevent(QUEST, "Quest_open");
        }

        public static void Claim()
        {
            Trackevent(QUEST, "Claim_reward");
        }

        public static void QuestDone()
        {
            Trackevent(QUEST, "quests_done");
        }

        /// <summary>
        /// Social share events use short network codes as names.
        /// </summary>
        public static void Vk()
        {
            Trackevent(SOCIAL, "vk");
        }

        public static void Fb()
        {
            Trackevent(SOCIAL, "fb");
        }

        public static void Tw()
        {
            Trackevent(SOCIAL, "tw");
        }

        /// <summary>
        /// Shop events: window opened, each offer opened, purchase completed overall and per offer,
        /// failed and restored.
        /// </summary>
        public static void ShopOpen()
        {
            Trackevent(SHOP, "Open");
        }

        public static void OneDolarOpen()
        {
            Trackevent(SHOP, "OneDolar");
        }

        public static void ThreeDolarsOpen()
        {
            Trackevent(SHOP, "ThreeDolars");
        }

        public static void CompletePurchase()
        {
            Trackevent(SHOP, "Complete");
        }

        public static void CompletePurchaseOneDollar()
        {
            Trackevent(SHOP, "Complete_1");
        }

        public static void CompletePurchaseThreeDollar()
        {
            Trackevent(SHOP, "Complete_3");
        }

        public static void FailedToPurchase()
        {
            Trackevent(SHOP, "Failed");
        }

        public static void RestorePurchase()
        {
            Trackevent(SHOP, "Restore");
        }

        public static void TakeToWinter()
        {
            Trackevent(SPECIAL, "Winterfell");
        }

        /// <summary>
        /// Skill events record which stat the player raised.
        /// </summary>
        public static void AddHealth()
        {
            Trackevent(SKILS, "health");
        }

        public static void AddEnergy()
        {
            Trackevent(SKILS, "energy");
        }

        public static void AddAttack()
        {
            Trackevent(SKILS, "attack");
        }

        /// <summary>
        /// Wheel events sent by WheelController under the "JOYCASINO" value: free spin, paid spin,
        /// and skipping the cooldown with a video.
        /// </summary>
        public static void TrackFreeSpin()
        {
            Trackevent(JOYTCASINO, "free_spin");
        }

        public static void TrackPaidSpin()
        {
            Trackevent(JOYTCASINO, "paid_spin");
        }

        public static void TrackSkipWithVideo()
        {
            Trackevent(JOYTCASINO, "Skip_cooldown_with_video");
        }

        /// <summary>
        /// Tutorial end events: skipped or completed.
        /// </summary>
        public static void SkipTutorial()
        {
            Trackevent(TUTORIAL, "skip");
        }

        public static void CompleteTutorial()
        {
            Trackevent(TUTORIAL, "complete");
        }

        /// <summary>
        /// The click URL itself is the event name, so each distinct URL becomes its own event.
        /// </summary>
        public static void RegisterCrossPromoClick(string clickUrl)
        {
            Trackevent(CROSSPROMO, clickUrl);
        }

        public static void CrossPromoDeclined()
        {
            Trackevent(CROSSPROMO, "declined");
        }

        public static void CrossPromoShown()
        {
            Trackevent(CROSSPROMO, "shown");
        }

        public static void OpenHomeElement(HomeItemType homeItemType)
        {
            // ToString sends the enum member's name, so renaming a HomeItemType member changes the
            // reported event.
            Trackevent(HOME_ELEMENTS, homeItemType.ToString());
        }
    }
}
