// Stand-in for the Unity engine (UnityEngine.Screen): a fixed landscape screen a host may resize.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
    }
}
