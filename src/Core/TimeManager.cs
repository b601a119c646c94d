/*
 * Reports the current UTC wall-clock time as Unix milliseconds through a lazily created singleton.
 */
using System;

namespace EVVONEX.Core
{
    /// <summary>
    /// The game clock.
    /// </summary>
    public class TimeManager
    {
        private static TimeManager instance;

        public static TimeManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new TimeManager();
                }
                return instance;
            }
        }

        /// <summary>
        /// Now, in milliseconds since 1970 (UTC).
        /// </summary>
        public long NowTime
        {
            // Each read queries the system clock again, independent of Unity's Time.time, so one
            // second after the Unix epoch reads as 1000.
            get { return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(); }
        }
    }
}
