using System.Collections.Generic;

namespace EVVONEX.Core
{
    /// <summary>
    /// When the bosses come back.
    /// </summary>
    public class BossManager
    {
        private static BossManager instance;
        // TimeManager.NowTime at which each boss refreshes
        private Dictionary<int, long> refreshTimes = new Dictionary<int, long>();

        public static BossManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new BossManager();
                }
                return instance;
            }
        }

        /// <summary>
        /// Stores the time (TimeManager.NowTime) the boss refreshes and tells the listeners.
        /// </summary>
        public void SetRefreshTime(int bossId, long refreshTime)
        {
            refreshTimes[bossId] = refreshTime;
            NotificationManager.Instance.PostNotification(ENotificationInfo.BossRefreshTimeUpdate, bossId);
        }

        /// <summary>
        /// Seconds until the boss refreshes; 0 when it has, or its time is not known.
        /// </summary>
        public float GetRefreshTime(int bossId)
        {
            long refreshTime;
            if (!refreshTimes.TryGetValue(bossId, out refreshTime))
            {
                return 0f;
            }
            long left = refreshTime - TimeManager.Instance.NowTime;
            if (left <= 0)
            {
                return 0f;
            }
            return left / 1000f;
        }
    }
}
