/*
 * Serves the texts in Files by URL path on a loopback HttpListener: the constructor picks a free
 * port, starts the listener and runs Serve on the thread pool, which answers requests one at a
 * time until the listener closes. Every request is counted in Requests, including paths not in
 * Files, which get 404. Dispose closes the listener, which ends the serving loop.
 */
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace EVVONEX.Tests
{
    /// <summary>
    /// A test's own HTTP listener on a free loopback port: serves fixed texts and counts requests.
    /// </summary>
    public sealed class TestHttp : System.IDisposable
    {
        private HttpListener listener = new HttpListener();
        public Dictionary<string, string> Files = new Dictionary<string, string>();
        public int Requests;
        public string Url;

        public TestHttp()
        {
            // The port comes from FreePort and is released before HttpListener claims it.
            Url = "http://" + IPAddress.Loopback + ":" + FreePort() + "/";
            listener.Prefixes.Add(Url);
            listener.Start();
            Task.Run(Serve);
        }

        public static int FreePort()
        {
            // Port 0 makes the operating system choose; the port is read back and released.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        private async Task Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext ctx;
                try
                {
                    ctx = await listener.GetContextAsync();
                }
                catch (System.Exception)
                {
                    // Closing the listener fails the pending wait, which ends the loop.
                    return;
                }
                // Counted before the lookup, so 404 answers count too, as the retry tests expect.
                ++Requests;
                string text;
                // The key is the path without its leading slash: "/hot/info.txt" becomes
                // "hot/info.txt", and "/" becomes "".
                if (Files.TryGetValue(ctx.Request.Url.AbsolutePath.TrimStart('/'), out text))
                {
                    byte[] body = Encoding.UTF8.GetBytes(text);
                    ctx.Response.OutputStream.Write(body, 0, body.Length);
                }
                else
                {
                    ctx.Response.StatusCode = 404;
                }
                // Closing the response sends it, with an empty body on a 404.
                ctx.Response.Close();
            }
        }

        public void Dispose()
        {
            listener.Close();
        }
    }
}
