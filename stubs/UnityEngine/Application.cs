// Stand-in for the Unity engine: the program's folders.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        /// <summary>
        /// Where the game stores its downloads; set by the host or a test.
        /// </summary>
        public static string persistentDataPath = Path.Combine(AppContext.BaseDirectory, "persistent");

        public static string streamingAssetsPath
        {
            get
            {
                return Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
            }
        }
    }
}
