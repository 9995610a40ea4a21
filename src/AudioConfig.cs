/*
 * Loads an AudioConfigDataHolder asset from Resources once, in the static constructor, and finds
 * SoundItem entries by clip name. AudioClipsKeys holds string constants for clip names.
 */
using System.Collections.Generic;
using UnityEngine;

public class AudioClipsKeys {
    public const string Jump = "jump";
    public const string Roar = "roar";
    public const string Step = "step";
    public const string Click = "click";
    public const string Claim = "claim";
    public const string Swim = "swim";
    public const string Sweep = "sweep";
    public const string Idle = "idle";
    public const string Attack = "attack";
    public const string Danger = "danger";
    public const string LevelUp = "holy_sound";
    public const string HeroDie = "hero_die";
    public const string Sleeping = "sleeping";
    /// <summary>
    /// Holds the same string as HeroDie, so both find the same clip.
    /// </summary>
    public const string AnimalDie = "hero_die";
    public const string CoinsDrop = "coins_drop";
    public const string EnemyAttack = "enemy_attack";
    public const string SneakAttack = "sneak_attack";
    public const string SpinningWheel = "spinning_wheel";
    public const string AttackSpecial = "attack_special";
}

public static class AudioConfig {
    private static AudioConfigDataHolder _data;

    static AudioConfig() {
        _data = (AudioConfigDataHolder)Resources.Load("Config/AudioConfig");
        if (_data == null)
            Debug.LogError("Can't load player config");
    }

    /// <summary>
    /// Calling this forces the static constructor, and so the asset load, to run at the call site.
    /// </summary>
    public static void Init() {
    }

    public static SoundItem GetSoundByName(string soundName) {
        // Linear, case-sensitive search returning the first entry whose clipName matches; gives
        // default when nothing matches, and throws if the asset failed to load.
        return _data.soundClips.Find(t => t.clipName == soundName);
    }
}

[System.Serializable]
[CreateAssetMenu(fileName = "AudioConfigConfig", menuName = "Scriptables/Audio/AudioConfig", order = 3)]
public class AudioConfigDataHolder : ScriptableObject {
    public List<SoundItem> soundClips;
}
