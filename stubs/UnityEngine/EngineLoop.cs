// Stand-in for the Unity engine: the host's side of the frame loop. The host (stubs/Player, or a
// test) calls Step once a frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class EngineLoop
    {
        private static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();

        internal static void Add(MonoBehaviour mb)
        {
            behaviours.Add(mb);
            mb.SendMessage("Awake");
        }

        internal static void Remove(MonoBehaviour mb)
        {
            if (behaviours.Remove(mb))
            {
                mb.SendMessage("OnDestroy");
            }
        }

        /// <summary>
        /// One frame: Time moves on by a fixed step, then Start (once), Update, the coroutines,
        /// LateUpdate and OnGUI run on every live script; GUI then holds what OnGUI drew.
        /// </summary>
        public static void Step()
        {
            Time.time += Time.deltaTime;
            MonoBehaviour[] live = behaviours.ToArray();
            foreach (MonoBehaviour mb in live)
            {
                if (!mb.started)
                {
                    mb.started = true;
                    mb.SendMessage("Start");
                }
            }
            Send(live, "Update");
            foreach (MonoBehaviour mb in live)
            {
                if (behaviours.Contains(mb))
                {
                    mb.StepCoroutines();
                }
            }
            Send(live, "LateUpdate");
            GUI.BeginFrame();
            Send(live, "OnGUI");
        }

        /// <summary>
        /// Ends the program: OnApplicationQuit, then every script is destroyed.
        /// </summary>
        public static void Quit()
        {
            MonoBehaviour[] live = behaviours.ToArray();
            Send(live, "OnApplicationQuit");
            foreach (MonoBehaviour mb in live)
            {
                Object.Destroy(mb.gameObject);
            }
        }

        private static void Send(MonoBehaviour[] live, string message)
        {
            foreach (MonoBehaviour mb in live)
            {
                if (behaviours.Contains(mb))
                {
                    mb.SendMessage(message);
                }
            }
        }
    }
}
