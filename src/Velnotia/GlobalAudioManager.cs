using System.Collections.Generic;
using UnityEngine;

namespace Velnotia
{
    /// <summary>
    /// Plays and stops sound effects by key. The clip comes from the audio config; each key has its
    /// own AudioSource on one persistent object, so one sound can be stopped without the others.
    /// The volume is the item's volume at the player's sound level.
    /// </summary>
    public static class GlobalAudioManager
    {
        private static GameObject _host;
        private static readonly Dictionary<string, AudioSource> _sources = new Dictionary<string, AudioSource>();

        /// <summary>
        /// RpgData raises these without a null check: the audio manager subscribes at the game's
        /// start (GlobalConfiurator), once however often it is called.
        /// </summary>
        public static void Init()
        {
            RpgData.OnSoundChanged -= ApplySoundLevel;
            RpgData.OnSoundChanged += ApplySoundLevel;
            RpgData.OnMusicChanged -= ApplyMusicLevel;
            RpgData.OnMusicChanged += ApplyMusicLevel;
        }

        public static void PlaySound(string key)
        {
            SoundItem sound = AudioConfig.GetSoundByName(key);
            if (sound == null)
            {
                return;
            }

            AudioSource source = GetSource(key);
            source.clip = sound.clip;
            source.volume = sound.volume * RpgData.SoundLevel;
            source.Play();
        }

        public static void StopSound(string key)
        {
            AudioSource source;
            if (_host != null && _sources.TryGetValue(key, out source))
            {
                source.Stop();
            }
        }

        public static void StopAllSounds()
        {
            if (_host == null)
            {
                return;
            }

            foreach (AudioSource source in _sources.Values)
            {
                source.Stop();
            }
        }

        private static void ApplySoundLevel()
        {
            if (_host == null)
            {
                return;
            }

            foreach (KeyValuePair<string, AudioSource> pair in _sources)
            {
                pair.Value.volume = AudioConfig.GetSoundByName(pair.Key).volume * RpgData.SoundLevel;
            }
        }

        // The game plays no music track: the saved level has nothing to apply to yet.
        private static void ApplyMusicLevel()
        {
        }

        private static AudioSource GetSource(string key)
        {
            if (_host == null)
            {
                _host = new GameObject("GlobalAudioManager");
                Object.DontDestroyOnLoad(_host);
                _sources.Clear();
            }

            AudioSource source;
            if (!_sources.TryGetValue(key, out source))
            {
                source = _host.AddComponent<AudioSource>();
                _sources.Add(key, source);
            }

            return source;
        }
    }
}
