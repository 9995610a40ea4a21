using Assets.Scripts.Storage.Properties;
using UnityEngine;

/// <summary>
/// The keys and defaults here differ from RpgData in places, so the two do not always read the same
/// value.
/// </summary>
public static class RpgDataExperimental
{
    #region Properties
    public static readonly IntStorageProperty CoinsAmount = new IntStorageProperty("velnotia_playercoins", 0);
    public static readonly BoolStorageProperty PurchasedSeasonPass = new BoolStorageProperty("velnotia_seasonPass", false);
    /// <summary>
    /// Defaults to 0 where RpgData defaults to 15, so an unset store reads differently in each.
    /// </summary>
    public static readonly IntStorageProperty MeatCount = new IntStorageProperty("velnotia_meatcount", 0);
    /// <summary>
    /// The key lacks the "velnotia_" prefix, so this does not share a stored value with
    /// RpgData.MeatCountMax.
    /// </summary>
    public static readonly IntStorageProperty MeaetCountMax = new IntStorageProperty("MeatCountMax", 15);
    public static readonly StringStorageProperty PlayerName = new StringStorageProperty("velnotia_player_name", string.Empty);
    public static readonly FloatStorageProperty SoundLevel = new FloatStorageProperty("velnotia_sound_level", 0.5f);
    public static readonly FloatStorageProperty MusicLevel = new FloatStorageProperty("velnotia_music_level", 0.5f);
    public static readonly BoolStorageProperty IsCameraFixed = new BoolStorageProperty("velnotia_is_camera_fixed", false);
    public static readonly FloatStorageProperty TurnSensitivity = new FloatStorageProperty("velnotia_turn_sensitivity", 1.0f);
    /// <summary>
    /// The key also lacks the prefix and does not match "velnotia_price_for_cub".
    /// </summary>
    public static readonly IntStorageProperty PriceForCub = new IntStorageProperty("PriceForCub", 500);
    #endregion
}
