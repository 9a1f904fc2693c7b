// Stand-in for Unity's UnityEngine.Random (engine not available here).
namespace UnityEngine
{
    public static class Random
    {
        static readonly System.Random rng = new System.Random();

        // In [0, 1], both ends included.
        public static float value => (float)(rng.Next() / (double)(int.MaxValue - 1));

        // Float range includes max.
        public static float Range(float minInclusive, float maxInclusive) => minInclusive + value * (maxInclusive - minInclusive);

        // Int range excludes max; equal bounds give min.
        public static int Range(int minInclusive, int maxExclusive)
        {
            if (maxExclusive > minInclusive) return minInclusive + rng.Next(maxExclusive - minInclusive);
            if (maxExclusive == minInclusive) return minInclusive;
            return minInclusive - rng.Next(minInclusive - maxExclusive);
        }
    }
}
