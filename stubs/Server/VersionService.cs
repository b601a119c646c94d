// Stand-in for the game's version service and file server (HTTP). The version service answers
// the client's version request at the settings' URL; the file server, at "/res/" on the same
// host and port, serves a content folder:
//   version.txt   line 0 "version|packageVersion" of the update, line 1 its second line
//   hot/...       the hot-update files
//   optional/...  the optional files
// with the lists hot/info.txt and optional/opinfo.txt built from them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Web;
using EVVONEX.Core;
using Priveza;

namespace Server
{
    public static class VersionService
    {
        private static HttpListener listener;
        private static string phpPath;
        private static string fileUrl;
        private static string contentFolder;
        private static string version;
        private static string packageVersion;
        private static string secondLine;
        // "path md5" lines
        private static List<string> hotLines;
        private static List<string> opLines;

        /// <summary>
        /// Listens at the version service's URL, e.g. http://127.0.0.1:18080/php, until Stop.
        /// </summary>
        public static void Start(string phpUrl, string folder)
        {
            Uri uri = new Uri(phpUrl);
            phpPath = uri.AbsolutePath;
            fileUrl = uri.GetLeftPart(UriPartial.Authority) + "/res/";
            contentFolder = folder;
            string[] lines = File.ReadAllLines(Path.Combine(folder, "version.txt"));
            string[] versions = lines[0].Split('|');
            version = versions[0];
            packageVersion = versions[1];
            secondLine = lines[1];
            hotLines = ReadMd5Lines(Path.Combine(folder, "hot"));
            opLines = ReadMd5Lines(Path.Combine(folder, "optional"));

            listener = new HttpListener();
            listener.Prefixes.Add(uri.GetLeftPart(UriPartial.Authority) + "/");
            listener.Start();
            Thread thread = new Thread(Listen);
            thread.IsBackground = true;
            thread.Start(listener);
        }

        public static void Stop()
        {
            listener.Close();
        }

        private static List<string> ReadMd5Lines(string dir)
        {
            List<string> lines = new List<string>();
            if (!Directory.Exists(dir))
            {
                return lines;
            }
            string[] files = Directory.GetFiles(dir, "*", SearchOption.AllDirectories);
            Array.Sort(files, StringComparer.Ordinal);
            foreach (string file in files)
            {
                string relatePath = Path.GetRelativePath(dir, file).Replace('\\', '/');
                lines.Add(relatePath + " " + Md5.GetMd5(File.ReadAllBytes(file)));
            }
            return lines;
        }

        private static void Listen(object state)
        {
            HttpListener current = (HttpListener)state;
            // A stop closes the listener, which may be mid-answer; the loop then ends.
            while (current.IsListening)
            {
                try
                {
                    Answer(current.GetContext());
                }
                catch (Exception)
                {
                }
            }
        }

        private static void Answer(HttpListenerContext context)
        {
            string path = context.Request.Url.AbsolutePath;
            byte[] body = null;
            if (path == phpPath)
            {
                string form;
                using (StreamReader reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                {
                    form = reader.ReadToEnd();
                }
                body = Encoding.UTF8.GetBytes(AnswerVersion(HttpUtility.ParseQueryString(form)));
            }
            else if (path == "/res/hot/info.txt")
            {
                body = Encoding.UTF8.GetBytes(InfoText(hotLines));
            }
            else if (path == "/res/optional/opinfo.txt")
            {
                body = Encoding.UTF8.GetBytes(InfoText(new List<string>()));
            }
            else if (path.StartsWith("/res/"))
            {
                string relatePath = path.Substring("/res/".Length);
                foreach (string dir in new string[] { "hot", "optional" })
                {
                    string file = Path.Combine(contentFolder, dir, relatePath);
                    if (File.Exists(file))
                    {
                        body = File.ReadAllBytes(file);
                        break;
                    }
                }
            }
            if (body == null)
            {
                context.Response.StatusCode = 404;
            }
            else
            {
                context.Response.OutputStream.Write(body, 0, body.Length);
            }
            context.Response.Close();
        }

        /// <summary>
        /// The HttpRspInfo reply: a client at an older version gets the update's version, second
        /// line and every hot file, one a line ending in "\r\n"; one at this version gets no data.
        /// </summary>
        private static string AnswerVersion(System.Collections.Specialized.NameValueCollection form)
        {
            HttpRspInfo rsp = new HttpRspInfo();
            string clientVersion = form["version"];
            string sign = Md5.GetResInfoMd5("methodsource.get_source_list&version" + clientVersion);
            if (form["sign"] != sign)
            {
                rsp.state = "failed";
                rsp.info = "bad sign";
            }
            else
            {
                rsp.state = "success";
                rsp.url = fileUrl;
                rsp.opurl = fileUrl + "optional/opinfo.txt";
                StringBuilder data = new StringBuilder();
                if (clientVersion != version)
                {
                    data.Append(version + "\r\n");
                    data.Append(secondLine + "\r\n");
                    foreach (string line in hotLines)
                    {
                        data.Append(line + "\r\n");
                    }
                }
                rsp.data = data.ToString();
            }
            return JsonSerializer.Serialize(rsp, new JsonSerializerOptions { IncludeFields = true });
        }

        // an info file: version line, second line, hot lines, "[op]", optional lines
        private static string InfoText(List<string> hot)
        {
            StringBuilder text = new StringBuilder();
            text.Append(version + "|" + packageVersion + "\n");
            text.Append(secondLine + "\n");
            foreach (string line in hot)
            {
                text.Append(line + "\n");
            }
            text.Append("[op]\n");
            foreach (string line in opLines)
            {
                text.Append(line + "\n");
            }
            return text.ToString();
        }
    }
}
