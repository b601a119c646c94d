// Stand-in for the game server: takes the client's TCP link, answers each heartbeat, prints
// every other request with its protocol id, index and fields, and answers the transfer and
// teleport requests.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using CusProtobuf;
using EVVONEX.Core;
using EVVONEX.Net;
using ProtoBuf;

namespace Server
{
    public static class GameServer
    {
        private static TcpListener listener;
        private static List<TcpClient> clients = new List<TcpClient>();

        /// <summary>
        /// Listens on the settings' host at the given port.
        /// </summary>
        public static void Start(int port)
        {
            listener = new TcpListener(IPAddress.Parse(GameSetting.Get("server_host")), port);
            listener.Start();
            Console.WriteLine("game server on port " + port);
            Thread thread = new Thread(Accept);
            thread.IsBackground = true;
            thread.Start(listener);
        }

        /// <summary>
        /// Stops listening and closes every link.
        /// </summary>
        public static void Stop()
        {
            listener.Stop();
            lock (clients)
            {
                foreach (TcpClient client in clients)
                {
                    client.Close();
                }
                clients.Clear();
            }
        }

        private static void Accept(object state)
        {
            TcpListener from = (TcpListener)state;
            try
            {
                while (true)
                {
                    TcpClient client = from.AcceptTcpClient();
                    lock (clients)
                    {
                        clients.Add(client);
                    }
                    Console.WriteLine("client connected");
                    Thread thread = new Thread(Serve);
                    thread.IsBackground = true;
                    thread.Start(client);
                }
            }
            catch (SocketException)
            {
            }
            catch (InvalidOperationException)
            {
            }
        }

        private static void Serve(object state)
        {
            TcpClient client = (TcpClient)state;
            try
            {
                NetworkStream stream = client.GetStream();
                PackageForReceive package;
                while ((package = PackageForReceive.Read(stream)) != null)
                {
                    if (package.Protocol == EProtocol.HeartBeat)
                    {
                        Console.WriteLine("heartbeat " + package.Index);
                        PackageForSend answer = new PackageForSend(EProtocol.HeartBeat, new byte[0]);
                        answer.SetIndex(package.Index);
                        byte[] bytes = answer.GetBytes();
                        stream.Write(bytes, 0, bytes.Length);
                    }
                    else
                    {
                        Console.WriteLine(Describe(package));
                        PackageForSend answer = Answer(package);
                        if (answer != null)
                        {
                            answer.SetIndex(package.Index);
                            byte[] bytes = answer.GetBytes();
                            stream.Write(bytes, 0, bytes.Length);
                        }
                    }
                }
            }
            catch (IOException)
            {
            }
            catch (InvalidOperationException)
            {
            }
            Console.WriteLine("client disconnected");
        }

        /// <summary>
        /// A transfer is accepted into a map the game's MapManager finds open, else refused; a
        /// teleport lands on the node's position in the map-node table, and a node the table lacks
        /// gets no answer. Other requests get none.
        /// </summary>
        private static PackageForSend Answer(PackageForReceive package)
        {
            if (package.Protocol == EProtocol.TransferSceneReq)
            {
                TransferSceneReq req = Serializer.Deserialize<TransferSceneReq>(new MemoryStream(package.Data));
                TransferSceneRsp rsp = new TransferSceneRsp() { sceneId = req.sceneId };
                if (!MapManager.Instance.CheckIsOpen(req.sceneId))
                    rsp.result = 1;
                return new PackageForSend(EProtocol.TransferSceneRsp, ProtobufTool.PSerialize(rsp));
            }
            if (package.Protocol == EProtocol.TeleportReq)
            {
                TeleportReq req = Serializer.Deserialize<TeleportReq>(new MemoryStream(package.Data));
                foreach (string[] row in TabFileReader.ReadRows("MapNodeTable"))
                {
                    if (row[0] == req.dupId.ToString() && row[1] == req.pointId.ToString())
                    {
                        TeleportRsp rsp = new TeleportRsp() { x = float.Parse(row[3]), y = float.Parse(row[4]), z = float.Parse(row[5]) };
                        return new PackageForSend(EProtocol.TeleportRsp, ProtobufTool.PSerialize(rsp));
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// "TeleportReq (1003) index 4: dupId=2 pointId=7"; the body is decoded as the contract
        /// class named like the protocol.
        /// </summary>
        private static string Describe(PackageForReceive package)
        {
            string text = package.Protocol + " (" + (int)package.Protocol + ") index " + package.Index + ":";
            Type type = typeof(TeleportReq).Assembly.GetType("CusProtobuf." + package.Protocol);
            if (type == null)
                return text + " " + package.Data.Length + " bytes";
            object message = Serializer.NonGeneric.Deserialize(type, new MemoryStream(package.Data));
            foreach (PropertyInfo property in type.GetProperties())
            {
                text += " " + property.Name + "=" + property.GetValue(message);
            }
            return text;
        }
    }
}
