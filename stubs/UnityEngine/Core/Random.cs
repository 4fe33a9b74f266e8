// Stand-in for Unity's UnityEngine.Random (headless engine): a seedable generator.
namespace UnityEngine
{
    public static class Random
    {
        static System.Random rng = new System.Random(0);

        public static void InitState(int seed) { rng = new System.Random(seed); }

        /// <summary>0..1, both ends included.</summary>
        public static float value { get { return (float)(rng.Next(0, 0x1000001) / (double)0x1000000); } }

        /// <summary>min..max, max included.</summary>
        public static float Range(float min, float max) { return min + (max - min) * value; }

        /// <summary>min..max-1 (max excluded); min when max &lt;= min.</summary>
        public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }

        public static int RandomRange(int min, int max) { return Range(min, max); }
    }
}
