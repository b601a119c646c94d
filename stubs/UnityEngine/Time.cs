// Stand-in for the Unity engine: the game clock, moved on by the frame loop.
namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }

        public static float deltaTime
        {
            get
            {
                return 0.02f;
            }
        }
    }
}
