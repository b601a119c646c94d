// Stand-in for the game's servers: starts them on the addresses of the game's settings file and
// runs until the process is stopped.
using System;
using System.IO;
using System.Threading;
using EVVONEX.Core;

namespace Server
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            VersionService.Start(PathManager.DKMPHPPort, Path.Combine(AppContext.BaseDirectory, "content"));
            GameServer.Start(int.Parse(GameSetting.Get("server_port")));
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
