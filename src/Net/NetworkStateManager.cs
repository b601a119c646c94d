/*
 * A MonoBehaviour, created on first use, that polls the link every frame while checking is on.
 * When the link is down and the retry time has come, it asks NetworkManager to reconnect. Starting
 * the check sets the retry time to now, so a drop is retried at once. Each failed try moves the
 * retry time ReconnectInterval seconds later, and a success leaves it unchanged.
 */
using UnityEngine;

namespace EVVONEX.Net
{
    /// <summary>
    /// Watches the link while connected: when it drops, reconnects, and after a failed try
    /// tries again at an interval.
    /// </summary>
    public class NetworkStateManager : MonoBehaviour
    {
        private const float ReconnectInterval = 5f;

        private static NetworkStateManager instance;
        private bool isCheck = false;
        private float nextReconnectTime;

        public static NetworkStateManager Instance
        {
            get
            {
                // Unity's == also treats a destroyed component as null, so in that case a new
                // GameObject is made.
                if (instance == null)
                {
                    instance = new GameObject("NetworkStateManager").AddComponent<NetworkStateManager>();
                }
                return instance;
            }
        }

        public void StartCheckIsNetWorkOffline()
        {
            isCheck = true;
            nextReconnectTime = Time.time;
        }

        public void StopCheckIsNetWorkOffline()
        {
            isCheck = false;
        }

        public void TryReconnect()
        {
            NetworkManager.Instance.Reconnect(OnReconnectResult);
        }

        private void OnReconnectResult(bool result)
        {
            if (!result)
            {
                isCheck = true;
                nextReconnectTime = Time.time + ReconnectInterval;
            }
        }

        private void Update()
        {
            if (isCheck && !NetworkManager.Instance.IsConnect && Time.time >= nextReconnectTime)
            {
                TryReconnect();
            }
        }
    }
}
