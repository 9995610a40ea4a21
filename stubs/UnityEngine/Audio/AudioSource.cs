// Stand-in for UnityEngine.AudioSource: holds its clip and settings and whether it is playing; a
// clip of known length stops playing (unless looped) once that much game time has passed. Makes no
// sound.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        private bool playing;
        private float startTime;

        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;

        public bool isPlaying
        {
            get
            {
                if (!playing) return false;
                if (!loop && clip != null && clip.length > 0f && Time.time - startTime >= clip.length / Mathf.Max(pitch, 0.01f))
                {
                    playing = false;
                }
                return playing;
            }
        }

        public float time
        {
            get { return playing ? Time.time - startTime : 0f; }
        }

        public void Play()
        {
            playing = true;
            startTime = Time.time;
        }

        public void Stop()
        {
            playing = false;
        }

        public void Pause()
        {
            playing = false;
        }

        public void PlayOneShot(AudioClip clip)
        {
            PlayOneShot(clip, 1f);
        }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
        }
    }
}
