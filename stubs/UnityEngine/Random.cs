// Stand-in for the Unity engine (UnityEngine): the shared random number generator.
namespace UnityEngine
{
    public static class Random
    {
        static readonly System.Random rng = new System.Random();

        // The upper bound is excluded; an empty range gives min.
        public static int Range(int min, int max)
        {
            return max <= min ? min : rng.Next(min, max);
        }

        // Both bounds are included.
        public static float Range(float min, float max)
        {
            double t = rng.Next() / (double)(int.MaxValue - 1);
            return (float)(min + (max - min) * t);
        }
    }
}
