using UnityEngine;

namespace EVVONEX.Net
{
    public delegate void TimeOutCallBack();

    /// <summary>
    /// Sends a heartbeat to the game server at an interval and calls back when no answer has
    /// come for a while. Runs on the game clock.
    /// </summary>
    public class HeartBeat
    {
        private const float SendInterval = 5f;
        private const float TimeOut = 15f;

        // When the server last answered a heartbeat.
        private static float lastBackTime;

        private TimeOutCallBack onTimeOut;
        private bool isStart = false;
        private float lastSendTime;

        public HeartBeat(TimeOutCallBack onTimeOut)
        {
            this.onTimeOut = onTimeOut;
        }

        /// <summary>
        /// Called by the pipeline when a heartbeat answer arrives.
        /// </summary>
        public static void OnHeartBeatBack()
        {
            lastBackTime = Time.time;
        }

        public void Start()
        {
            isStart = true;
            lastSendTime = Time.time;
            lastBackTime = Time.time;
        }

        public void Stop()
        {
            isStart = false;
        }

        public void OnProcess()
        {
            if (!isStart)
                return;

            if (Time.time - lastBackTime >= TimeOut)
            {
                isStart = false;
                onTimeOut();
                return;
            }
            if (Time.time - lastSendTime >= SendInterval)
            {
                lastSendTime = Time.time;
                NetworkManager.Instance.SendMessageToServer(new PackageForSend(EProtocol.HeartBeat, new byte[0]));
            }
        }
    }
}
