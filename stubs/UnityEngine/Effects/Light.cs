// Stand-in for UnityEngine.Light: holds its colour, intensity and range; lights nothing.
namespace UnityEngine
{
    public sealed class Light : Behaviour
    {
        public Color color = Color.white;
        public float intensity = 1f;
        public float range = 10f;
    }
}
