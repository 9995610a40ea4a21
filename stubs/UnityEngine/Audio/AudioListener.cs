// Stand-in for UnityEngine.AudioListener: the ears of the scene; keeps the global volume and pause.
namespace UnityEngine
{
    public sealed class AudioListener : Behaviour
    {
        public static float volume = 1f;
        public static bool pause;
    }
}
