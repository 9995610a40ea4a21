// Stand-in for UnityEngine.ParticleSystem: knows whether it is playing; emits nothing.
namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        private bool playing;

        public bool isPlaying { get { return playing; } }

        public void Play()
        {
            playing = true;
        }

        public void Play(bool withChildren)
        {
            playing = true;
        }

        public void Stop()
        {
            playing = false;
        }

        public void Stop(bool withChildren)
        {
            playing = false;
        }

        public void Pause()
        {
            playing = false;
        }

        public void Clear()
        {
        }
    }
}
