using System.IO;
using UnityEngine;

namespace EVVONEX.Tests
{
    /// <summary>
    /// Points the engine's persistent folder at a new empty temp folder.
    /// </summary>
    public static class TestDirs
    {
        public static string NewPersistent()
        {
            string dir = Path.Combine(Path.GetTempPath(), "evvonex-" + Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            Application.persistentDataPath = dir;
            return dir;
        }

        /// <summary>
        /// Runs frames until done, for at most ten seconds.
        /// </summary>
        public static void Step(System.Func<bool> done)
        {
            System.DateTime end = System.DateTime.Now.AddSeconds(10);
            while (!done() && System.DateTime.Now < end)
            {
                EngineLoop.Step();
                System.Threading.Thread.Sleep(1);
            }
        }
    }
}
