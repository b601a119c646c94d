/*
 * Drives the client's NetworkManager singleton against either an in-process GameServer or a bare
 * TcpListener that the test answers by hand. Console output is captured into a StringWriter, so
 * tests can count server log lines such as "heartbeat " and "client connected". The client
 * advances only when EngineLoop is stepped, optionally sleeping a millisecond per frame so the
 * socket threads get real time. Dispose clears the reconnect state before disconnecting, then
 * destroys GameMain, stops any server this test started and restores the console writer, so the
 * shared singleton enters the next test in the same state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using CusProtobuf;
using EVVONEX.Core;
using EVVONEX.Net;
using Server;
using UnityEngine;
using Xunit;

namespace EVVONEX.Tests
{
    public class NetworkTests : IDisposable
    {
        /// <summary>
        /// Read once for the type and used both to bind listeners and to connect, so both sides
        /// agree on the address.
        /// </summary>
        private static string Host = GameSetting.Get("server_host");
        private TextWriter consoleOut = Console.Out;
        private StringWriter output = new StringWriter();
        private GameObject gameMain;
        private bool serverStarted;

        public NetworkTests()
        {
            // Synchronized because server and socket threads can write while the test thread reads
            // the captured text.
            Console.SetOut(TextWriter.Synchronized(output));
        }

        public void Dispose()
        {
            // The reconnect state is cleared first so that the disconnect below is left standing
            // on the shared singleton.
            NetworkManager.Instance.SetNeedReconnectState(false);
            NetworkManager.Instance.Disconnect();
            if (gameMain != null)
                UnityEngine.Object.Destroy(gameMain);
            if (serverStarted)
                GameServer.Stop();
            Console.SetOut(consoleOut);
        }

        private static TcpListener Listen(out int port)
        {
            // Port 0 lets the operating system pick a free port, which is read back from
            // LocalEndpoint.
            TcpListener listener = new TcpListener(IPAddress.Parse(Host), 0);
            listener.Start();
            port = ((IPEndPoint)listener.LocalEndpoint).Port;
            return listener;
        }

        private int StartServer()
        {
            int port;
            // The port is found and released at once so GameServer can bind it itself.
            Listen(out port).Stop();
            GameServer.Start(port);
            // Recorded so Dispose stops only a server this test started.
            serverStarted = true;
            return port;
        }

        // The main loop as entering the game adds it; the link is already up, so its Start only
        // asks for reconnects.
        private void StartGameMain()
        {
            gameMain = new GameObject("GameMain");
            gameMain.AddComponent<GameMain>();
        }

        /// <summary>
        /// With wait set, each frame sleeps 1 ms, so 1000 frames span at least about a second of
        /// wall time; without it, frames run back to back.
        /// </summary>
        private static void Step(int frames, bool wait)
        {
            for (int i = 0; i < frames; ++i)
            {
                EngineLoop.Step();
                if (wait)
                    Thread.Sleep(1);
            }
        }

        private int Count(string text)
        {
            // Splitting on the text gives one more piece than there are matches, e.g. "x heartbeat
            // y heartbeat " splits into three pieces, giving 2.
            return output.ToString().Split(text).Length - 1;
        }

        private static void SendTeleport(int dupId, uint pointId)
        {
            // Used where only the index the client stamps on each package matters, not its body.
            byte[] data = ProtobufTool.PSerialize(new TeleportReq() { dupId = dupId, pointId = pointId });
            NetworkManager.Instance.SendMessageToServer(new PackageForSend(EProtocol.TeleportReq, data));
        }

        [Fact]
        public void ConnectedLinkIsKeptUpByAnsweredHeartbeats()
        {
            int port = StartServer();
            Assert.True(NetworkManager.Instance.Connect(Host, port, true));
            StartGameMain();

            // About a second of stepping, enough for the three answered heartbeats asserted below.
            Step(1000, true);
            byte[] data = ProtobufTool.PSerialize(new TransferSceneReq() { sceneId = 3, serverId = 2 });
            NetworkManager.Instance.SendMessageToServer(new PackageForSend(EProtocol.TransferSceneReq, data));
            // Gives the server time to log the request before the captured output is checked.
            Thread.Sleep(200);

            Assert.True(NetworkManager.Instance.IsConnect);
            Assert.True(Count("heartbeat ") >= 3);
            Assert.Equal(1, Count("client connected"));
            // The index is matched with \d+ because it depends on how many packages went out
            // before.
            Assert.Matches(@"TransferSceneReq \(1001\) index \d+: sceneId=3 serverId=2", output.ToString());
        }

        [Fact]
        public async Task IndexesRunOnWrapAndAreNotUsedByDroppedPackages()
        {
            int port;
            TcpListener listener = Listen(out port);
            NetworkManager.Instance.Connect(Host, port, true);
            NetworkStream stream = new NetworkStream(listener.AcceptSocket(), true);
            Task<List<ushort>> reading = Task.Run(() =>
            {
                List<ushort> read = new List<ushort>();
                // 65537 packages is one more than the 65536 values a ushort can hold, so the index
                // must wrap at least once.
                while (read.Count < 65537)
                    read.Add(PackageForReceive.Read(stream).Index);
                return read;
            });
            for (int i = 0; i < 65537; ++i)
                SendTeleport(1, 1);
            List<ushort> indexes = await reading;
            for (int i = 0; i < indexes.Count; ++i)
                Assert.Equal((ushort)(indexes[0] + i), indexes[i]);

            // The two sends while disconnected are dropped; after reconnecting, the next package
            // must carry the last index plus one, so dropped packages take no index.
            NetworkManager.Instance.Disconnect();
            SendTeleport(1, 1);
            SendTeleport(1, 1);
            NetworkManager.Instance.Connect(Host, port, true);
            stream = new NetworkStream(listener.AcceptSocket(), true);
            SendTeleport(1, 1);
            // indexes[65536] is the last of the 65537 read before the disconnect.
            Assert.Equal((ushort)(indexes[65536] + 1), PackageForReceive.Read(stream).Index);
            listener.Stop();
        }

        [Fact]
        public void StoppedServerIsReconnectedWhenBack()
        {
            int port = StartServer();
            NetworkManager.Instance.Connect(Host, port, true);
            StartGameMain();
            // A few frames let GameMain start before the server is stopped under it.
            Step(10, true);

            GameServer.Stop();
            Step(300, true);
            Assert.False(NetworkManager.Instance.IsConnect);

            GameServer.Start(port);
            // Bounded to 400 frames so a client that never reconnects fails the assert instead of
            // hanging.
            for (int i = 0; i < 400 && !NetworkManager.Instance.IsConnect; ++i)
                Step(1, true);
            Assert.True(NetworkManager.Instance.IsConnect);
            // Baseline, so the next check proves heartbeats resume on the new link rather than
            // counting ones from before the stop.
            int heartbeats = Count("heartbeat ");
            Step(300, true);
            Assert.True(Count("heartbeat ") > heartbeats);
        }

        [Fact]
        public void SilentServerTimesTheHeartbeatOutAndIsReconnected()
        {
            int port;
            TcpListener listener = Listen(out port);
            NetworkManager.Instance.Connect(Host, port, true);
            StartGameMain();
            // The accepted socket is never read or written, so no heartbeat is answered.
            listener.AcceptSocket();

            // No new connection after 700 frames but one after 760, so the heartbeat timeout and
            // the reconnect attempt fall between these frame counts.
            Step(700, false);
            Assert.False(listener.Pending());
            Step(60, false);
            Assert.True(listener.Pending());
            listener.Stop();
        }

        [Fact]
        public void DisconnectStopsAllAndReconnectNeedsTheReconnectState()
        {
            int port;
            TcpListener listener = Listen(out port);
            NetworkManager.Instance.Connect(Host, port, true);
            StartGameMain();
            Socket server = listener.AcceptSocket();

            NetworkManager.Instance.Disconnect();
            Assert.False(NetworkManager.Instance.IsConnect);
            // Readable with nothing available means the client closed its end; the poll waits up
            // to 1,000,000 microseconds, one second.
            Assert.True(server.Poll(1000000, SelectMode.SelectRead) && server.Available == 0);
            // 800 frames is longer than the timeout window seen in the silent-server test, yet no
            // reconnect attempt arrives.
            Step(800, false);
            Assert.False(listener.Pending());

            NetworkManager.Instance.SetNeedReconnectState(false);
            NetworkManager.Instance.Connect(Host, port, true);
            listener.AcceptSocket();
            bool called = false;
            // With the reconnect state cleared, Reconnect leaves the client disconnected, never
            // calls back and makes no new connection attempt.
            NetworkManager.Instance.Reconnect(result => called = true);
            Assert.False(NetworkManager.Instance.IsConnect);
            Assert.False(called);
            Assert.False(listener.Pending());
            listener.Stop();
        }

        [Fact]
        public void ReceivedFramesAreKeptUntilProcessed()
        {
            int port;
            TcpListener listener = Listen(out port);
            NetworkManager.Instance.Connect(Host, port, true);
            Socket server = listener.AcceptSocket();
            PackageForSend answer = new PackageForSend(EProtocol.HeartBeat, new byte[0]);
            // The fake server pushes a heartbeat frame and a TeleportReq frame with a 3-byte body,
            // unasked.
            server.Send(answer.GetBytes());
            server.Send(new PackageForSend(EProtocol.TeleportReq, new byte[3]).GetBytes());

            // Waits up to about 500 ms for the receive side to cache both frames.
            for (int i = 0; i < 500 && NetworkManager.Instance.GetCacheMessageCount() < 2; ++i)
                Thread.Sleep(1);
            Assert.Equal(2, NetworkManager.Instance.GetCacheMessageCount());
            // Update drains every cached frame on the calling thread.
            NetworkManager.Instance.Update();
            Assert.Equal(0, NetworkManager.Instance.GetCacheMessageCount());
            listener.Stop();
        }

        [Theory]
        [InlineData(true, true)]
        [InlineData(false, true)]
        [InlineData(true, false)]
        public void ConnectUsesTheIpOrResolvesTheName(bool isIp, bool listening)
        {
            int port;
            TcpListener listener = Listen(out port);
            if (!listening)
                listener.Stop();

            bool result = NetworkManager.Instance.Connect(isIp ? Host : "localhost", port, isIp);
            Assert.Equal(listening, result);
            Assert.Equal(listening, NetworkManager.Instance.IsConnect);
            listener.Stop();
        }
    }
}
