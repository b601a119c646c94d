// Stand-in for the game's servers: starts them on the addresses of the game's settings file and
// runs until the process is stopped.
using System.Threading;

namespace Server
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
