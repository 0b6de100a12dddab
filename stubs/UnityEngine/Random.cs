// Stand-in for the Unity engine: Random (one shared generator, seedable by InitState).
namespace UnityEngine
{
    public static class Random
    {
        static System.Random generator = new System.Random();

        public static void InitState(int seed) { generator = new System.Random(seed); }

        // 0 to 1, both included.
        public static float value { get { return (float)(generator.Next() / (double)(int.MaxValue - 1)); } }

        public static float Range(float min, float max) { return min + (max - min) * value; }

        // max excluded; when min > max the result lies in (max, min], as in Unity.
        public static int Range(int min, int max)
        {
            if (min < max)
                return generator.Next(min, max);
            return min == max ? min : generator.Next(max + 1, min + 1);
        }

        public static Vector3 insideUnitSphere
        {
            get
            {
                while (true)
                {
                    Vector3 v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
                    if (Vector3.Dot(v, v) <= 1f)
                        return v;
                }
            }
        }

        public static Vector2 insideUnitCircle
        {
            get
            {
                while (true)
                {
                    Vector2 v = new Vector2(Range(-1f, 1f), Range(-1f, 1f));
                    if (v.x * v.x + v.y * v.y <= 1f)
                        return v;
                }
            }
        }
    }
}
