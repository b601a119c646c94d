/*
 * Runs one TCP socket at a time across two threads. Connect opens the socket and starts a
 * background reader, which parses frames with PackageForReceive.Read and appends them to
 * receivePackages under a lock. OnProcess then takes the frames off on the game thread and routes
 * heartbeats to HeartBeat and everything else to PackageDispatcher. Writes happen on whichever
 * thread calls SendPackage. Either thread may clear isConnect, so the field is volatile, and a
 * reader clears it only while it still owns the current socket.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace EVVONEX.Net
{
    /// <summary>
    /// The TCP link to the game server. A background reader keeps the received frames until
    /// OnProcess handles them on the game's thread.
    /// </summary>
    public class NetworkPipeline
    {
        private Socket socket;
        private NetworkStream stream;
        private volatile bool isConnect;
        private List<PackageForReceive> receivePackages = new List<PackageForReceive>();

        private string lastHost;
        private int lastPort;
        private bool lastIsIp;

        public bool IsConnect
        {
            get
            {
                return isConnect;
            }
            set
            {
                isConnect = value;
            }
        }

        public bool Connect(string host, int port, bool isIp)
        {
            // The previous socket is closed first, so its reader's blocked read fails. Because
            // socket no longer matches that reader's socket, the old reader leaves isConnect
            // alone.
            Close();
            // These are stored before the attempt, so Reconnect can repeat this call even when the
            // attempt below fails.
            lastHost = host;
            lastPort = port;
            lastIsIp = isIp;

            Socket newSocket = new Socket(SocketType.Stream, ProtocolType.Tcp);
            try
            {
                if (isIp)
                    newSocket.Connect(IPAddress.Parse(host), port);
                else
                    newSocket.Connect(Dns.GetHostAddresses(host), port);
            }
            catch (SocketException)
            {
                // Only socket errors are caught here. After a failure, socket stays null and
                // isConnect stays false, as Close left them.
                newSocket.Dispose();
                return false;
            }
            // Turns off Nagle's algorithm, so small frames go out at once instead of being
            // batched.
            newSocket.NoDelay = true;
            socket = newSocket;
            stream = new NetworkStream(newSocket);
            isConnect = true;

            Thread reader = new Thread(Receive);
            reader.IsBackground = true;
            // The socket is passed in rather than read from the field, so each reader keeps the
            // socket it started with even after Connect replaces it.
            reader.Start(newSocket);
            return true;
        }

        /// <summary>
        /// Connects again to the last address and calls back with the result.
        /// </summary>
        public void Reconnect(Action<bool> onResult)
        {
            onResult(Connect(lastHost, lastPort, lastIsIp));
        }

        public void SendPackage(PackageForSend package)
        {
            try
            {
                byte[] bytes = package.GetBytes();
                stream.Write(bytes, 0, bytes.Length);
            }
            catch (IOException)
            {
                // A failed write only marks the link as down. The package is dropped and not
                // retried.
                isConnect = false;
            }
        }

        private void Receive(object state)
        {
            Socket readSocket = (Socket)state;
            try
            {
                NetworkStream readStream = new NetworkStream(readSocket);
                PackageForReceive package;
                while ((package = PackageForReceive.Read(readStream)) != null)
                {
                    lock (receivePackages)
                    {
                        receivePackages.Add(package);
                    }
                }
            }
            catch (IOException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
            // The link has dropped, unless it was replaced meanwhile.
            if (readSocket == socket)
                isConnect = false;
        }

        /// <summary>
        /// Handles the received frames; call once a frame.
        /// </summary>
        public void OnProcess()
        {
            PackageForReceive[] packages;
            lock (receivePackages)
            {
                // Copying and clearing happen under the lock, and dispatching happens outside it,
                // so the reader never waits on handlers. Frames that arrive during dispatch are
                // handled on the next call.
                packages = receivePackages.ToArray();
                receivePackages.Clear();
            }
            foreach (PackageForReceive package in packages)
            {
                if (package.Protocol == EProtocol.HeartBeat)
                    HeartBeat.OnHeartBeatBack();
                else
                    PackageDispatcher.Dispatch(package);
            }
        }

        public int GetCacheMessageCount()
        {
            lock (receivePackages)
            {
                return receivePackages.Count;
            }
        }

        public void Close()
        {
            isConnect = false;
            if (socket != null)
            {
                socket.Close();
                socket = null;
                stream = null;
            }
            lock (receivePackages)
            {
                // Frames that were received but not yet processed are discarded along with the old
                // link.
                receivePackages.Clear();
            }
        }
    }
}
