/*
 * Keeps one shared connection to a server by wrapping a NetworkPipeline in a lazily created
 * singleton. Connect saves the endpoint and opens the pipeline; on success it starts a heartbeat
 * and offline checking in NetworkStateManager. Update must be called repeatedly to pump both the
 * pipeline and the heartbeat. A heartbeat timeout asks NetworkStateManager to try reconnecting.
 * Reconnect always disconnects first and goes on only if the reconnect flag was set. Outgoing
 * packages get a wrapping 16-bit sequence index.
 */
using System;
using EVVONEX.Core;

namespace EVVONEX.Net
{
    public class NetworkManager
    {
        private static NetworkManager _instance;
        NetworkPipeline connect;
        Action<bool> onGetReconnectResult;
        private HeartBeat heartBeat;
        private bool needReconnect = false;

        public static NetworkManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new NetworkManager();
                }
                return _instance;
            }
        }

        public string DomainNameOrIP { get; set; }
        public int Port { get; set; }
        public bool IsIp { get; set; }

        /// <summary>
        /// Mirrors the pipeline's own flag.
        /// </summary>
        public bool IsConnect
        {
            get
            {
                if (connect.IsConnect)
                    return true;
                return false;
            }
        }

        public NetworkManager()
        {
            if (connect == null)
                connect = new NetworkPipeline();
		}

        public bool Connect(string domainNameOrIP, int serverPort, bool isIp)
        {
            bool result = false;

            //保存重连需要的数据
            DomainNameOrIP = domainNameOrIP;
            Port = serverPort;
            IsIp = isIp;

            // The endpoint fields were already overwritten above, yet an existing connection is
            // kept and reported as success.
            if (connect.IsConnect)
            {
                CustomDebug.Log("socket已连接,请先断开socket");
                return true;
            }
            result = connect.Connect(domainNameOrIP, serverPort, isIp);
            if (result)
            {
                StartHeartBeat();
            }
            if (result)
            {
                NetworkStateManager.Instance.StartCheckIsNetWorkOffline();
            }
            return result;
        }

        public void StartHeartBeat()
        {
            // The old heartbeat is stopped before being replaced, so repeated connects or
            // reconnects leave only one heartbeat running.
            if (heartBeat != null)
            {
                heartBeat.Stop();
                heartBeat = null;
            }
            heartBeat = new HeartBeat(new TimeOutCallBack(HeartBeatTimeout));
            heartBeat.Start();
        }

        public void SetNeedReconnectState(bool needReconnect)
        {
            this.needReconnect = needReconnect;
        }

        public void Reconnect(Action<bool> onGetReconnectResult)
        {
            // The connection is torn down even when needReconnect is false, and in that case the
            // caller's callback is never invoked.
            Disconnect();
            
            if (!needReconnect)
                return;
            
			// Stored so OnGetReconnectResult can forward the outcome; a later Reconnect call
			// replaces it.
			this.onGetReconnectResult = onGetReconnectResult;
            if (connect != null)
                connect.Reconnect(OnGetReconnectResult);
        }

        private void OnGetReconnectResult(bool result)
        {
            if (result)
            {
                // The pipeline's connected flag is set here after it reports a successful
                // reconnect.
                if (connect != null)
                    connect.IsConnect = true;
                //重启心跳
                StartHeartBeat();
                //重启检查网络是否断开
                NetworkStateManager.Instance.StartCheckIsNetWorkOffline();
            }
            
            // The caller hears about failures as well as successes.
            if (onGetReconnectResult != null)
                onGetReconnectResult(result);
        }

        public void Disconnect()
        {
            CustomDebug.Log("主动断开连接");
            
            if (heartBeat != null)
                heartBeat.Stop();
            heartBeat = null;
            
            if (connect != null)
                connect.Close();
            NetworkStateManager.Instance.StopCheckIsNetWorkOffline();
        }

        ushort currentMessageId = 0;
        /// <summary>
        /// Returns the current value, then advances it, wrapping to 0 past ushort.MaxValue; for
        /// example, 65535 is returned and the next call returns 0.
        /// </summary>
        private ushort GetCurrentMessageID()
        {
            ushort index = currentMessageId;
            if (currentMessageId == ushort.MaxValue)
                currentMessageId = 0;
            else
                currentMessageId++;

            return index;
        }

        public void SendMessageToServer(PackageForSend package)
        {
            // A package sent while disconnected is dropped without notice and uses up no index.
            if (!this.IsConnect)
            {
                return;
            }
            package.SetIndex(GetCurrentMessageID());
            connect.SendPackage(package);
        }

        public void SendMessageToVirtualServer(PackageForSend package)
        {
        }

        public void Update()
        {
            if (connect != null)
                connect.OnProcess();
            if (heartBeat != null)
                heartBeat.OnProcess();
		}

        public int GetCacheMessageCount()
        {
            if (connect != null)
                return connect.GetCacheMessageCount();
            
            return 0;
        }

        private void HeartBeatTimeout()
        {
            // Disconnect clears heartBeat, so a timeout that fires after disconnecting starts no
            // reconnect.
            if (heartBeat != null)
            {
                NetworkStateManager.Instance.TryReconnect();
            }
        }

        public void OnApplicationQuit()
        {
            Disconnect();
        }
    }
}
