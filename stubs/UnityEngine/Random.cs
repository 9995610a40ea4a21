// Stand-in for UnityEngine.Random: a seedable pseudo-random source (InitState sets the seed).
namespace UnityEngine
{
    public static class Random
    {
        private static System.Random generator = new System.Random();

        public static void InitState(int seed)
        {
            generator = new System.Random(seed);
        }

        // A number in [0, 1], both ends included.
        public static float value
        {
            get { return (float)(generator.Next(0, 16777217) / 16777216.0); }
        }

        // Float range: min and max both included.
        public static float Range(float min, float max)
        {
            return min + (max - min) * value;
        }

        // Int range: min included, max excluded (min when they are equal).
        public static int Range(int min, int max)
        {
            if (max <= min) return min;
            return generator.Next(min, max);
        }

        public static Quaternion rotation
        {
            get { return Quaternion.Euler(Range(0f, 360f), Range(0f, 360f), Range(0f, 360f)); }
        }
    }
}
