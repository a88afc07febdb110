// Stand-in for Unity's UnityEngine.Random (seedable with InitState).
namespace UnityEngine
{
    // A sealed class with a public constructor, as in Unity 5 (the game does `new Random()`); all members are static.
    public sealed class Random
    {
        private static System.Random generator = new System.Random();

        public Random()
        {
        }

        // Seeds the generator: the same seed gives the same sequence.
        public static void InitState(int seed)
        {
            generator = new System.Random(seed);
        }

        // max is exclusive; min == max gives min, min > max a value in (max, min].
        public static int Range(int min, int max)
        {
            if (max == min)
            {
                return min;
            }
            if (max < min)
            {
                return max + 1 + generator.Next(min - max);
            }
            return generator.Next(min, max);
        }

        // Both ends inclusive.
        public static float Range(float min, float max)
        {
            return min + (float)generator.NextDouble() * (max - min);
        }
    }
}
