// Stand-in for the Unity engine: the screen size, set by the host.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width = 1280;
        public static int height = 720;
    }
}
