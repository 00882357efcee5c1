// Stand-in for the game engine (not the engine itself): random numbers used by the game's scripts.
namespace UnityEngine
{
    public static class Random
    {
        private static System.Random s_Rng = new System.Random();

        // Restarts the sequence from a seed, so a test can repeat it.
        public static void InitState(int seed) { s_Rng = new System.Random(seed); }

        // From 0 to 1, both included.
        public static float value
        {
            get { return (float)(s_Rng.Next() / (double)(int.MaxValue - 1)); }
        }

        // From min to max, both included.
        public static float Range(float min, float max) { return min + (max - min) * value; }

        // From min up to but not including max; min when they are equal
        // (and from max exclusive up to min when min is the larger).
        public static int Range(int min, int max)
        {
            if (min == max)
                return min;
            if (min < max)
                return (int)(min + (long)(s_Rng.NextDouble() * ((long)max - min)));
            return (int)(min - (long)(s_Rng.NextDouble() * ((long)min - max)));
        }

        // A random point inside (or on) the sphere of radius 1.
        public static Vector3 insideUnitSphere
        {
            get
            {
                while (true)
                {
                    Vector3 p = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
                    if (p.sqrMagnitude <= 1f)
                        return p;
                }
            }
        }
    }
}
