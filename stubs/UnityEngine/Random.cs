// Stand-in for the Unity engine (UnityEngine.Random).
namespace UnityEngine
{
    public static class Random
    {
        private static readonly System.Random _random = new System.Random();

        public static float value
        {
            // This is always below 1, so Range never returns max, while Unity's value and Range
            // include both ends.
            get { return (float)_random.NextDouble(); }
        }

        public static float Range(float min, float max)
        {
            return min + (max - min) * value;
        }

        public static Vector3 insideUnitSphere
        {
            get
            {
                Vector3 point;
                do
                {
                    point = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
                }
                while (point.sqrMagnitude > 1f);
                return point;
            }
        }
    }
}
