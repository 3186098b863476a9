// Stands in for Unity's Random: seeded the same after every PlayerLoop.Reset, so runs repeat.
namespace UnityEngine
{
    public static class Random
    {
        static System.Random s_random = new System.Random(0);

        // min inclusive, max inclusive, as Unity's float Range.
        public static float Range(float minInclusive, float maxInclusive)
        {
            return minInclusive + (float)s_random.NextDouble() * (maxInclusive - minInclusive);
        }

        internal static void Clear() { s_random = new System.Random(0); }
    }
}
