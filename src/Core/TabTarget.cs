/*
 * Remembers one actor guid and the time it was picked. It times out 5 seconds later unless
 * ResetTime restarts the clock.
 */
using UnityEngine;

namespace EVVONEX.Core
{
    /// <summary>
    /// An actor already cycled by tab, remembered for keepTime seconds.
    /// </summary>
    public class TabTarget
    {
        private const float keepTime = 5f;

        private uint guid;
        private float startTime;

        public TabTarget(uint guid)
        {
            this.guid = guid;
            startTime = Time.time;
        }

        public bool IsThis(uint guid)
        {
            return this.guid == guid;
        }

        public bool IsTimeOut()
        {
            // The test is strictly greater, so at exactly 5 s the target is still kept; Time.time
            // is scaled game time, so time scaling changes it.
            return Time.time - startTime > keepTime;
        }

        public void ResetTime()
        {
            startTime = Time.time;
        }
    }
}
