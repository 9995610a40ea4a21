// Stand-in for UnityEngine.AudioClip: a named sound with its length; holds no samples.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        public int samples { get; private set; }
        public int channels { get; private set; }
        public int frequency { get; private set; }

        internal AudioClip()
        {
        }

        public float length
        {
            get { return frequency == 0 ? 0f : (float)samples / frequency; }
        }

        /// <summary>
        /// Unlike Unity, which streams the clip when stream is true, this stub ignores it.
        /// </summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            AudioClip clip = new AudioClip();
            clip.name = name;
            clip.samples = lengthSamples;
            clip.channels = channels;
            clip.frequency = frequency;
            return clip;
        }
    }
}
