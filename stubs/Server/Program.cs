// Stand-in for the game's servers: starts them on the addresses of the game's settings file and
// runs until the process is stopped.
using System.Threading;

namespace Server
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            GameServer.Start(int.Parse(EVVONEX.Core.GameSetting.Get("server_port")));
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
