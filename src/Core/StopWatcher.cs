using System.Diagnostics;

namespace EVVONEX.Core
{
    /// <summary>
    /// Measures the time of a piece of work and logs it under its name.
    /// </summary>
    public class StopWatcher
    {
        private string name;
        private Stopwatch watch = new Stopwatch();

        public StopWatcher(string name)
        {
            this.name = name;
        }

        public void StartCheck()
        {
            watch.Restart();
        }

        public void StopCheck()
        {
            watch.Stop();
            CustomDebug.Log(name + ": " + watch.Elapsed.TotalMilliseconds + "ms");
        }
    }
}
