// Stand-in for the Unity engine: HTTP requests, handed on to HttpClient.
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        private static readonly HttpClient client = new HttpClient();

        private string url;
        private HttpContent content;

        /// <summary>
        /// Seconds; 0 waits as long as HttpClient does.
        /// </summary>
        public int timeout { get; set; }
        public string error { get; private set; }
        /// <summary>
        /// Null until the request ends, and still null after a failed send, unlike Unity, where Get
        /// and Post set a download handler at once.
        /// </summary>
        public DownloadHandler downloadHandler { get; private set; }

        private UnityWebRequest(string url, HttpContent content)
        {
            this.url = url;
            this.content = content;
        }

        public static UnityWebRequest Get(string uri)
        {
            return new UnityWebRequest(uri, null);
        }

        public static UnityWebRequest Post(string uri, WWWForm formData)
        {
            return new UnityWebRequest(uri, formData.GetContent());
        }

        public UnityWebRequestAsyncOperation Send()
        {
            return new UnityWebRequestAsyncOperation(Run());
        }

        private async Task Run()
        {
            try
            {
                using (CancellationTokenSource cts = new CancellationTokenSource())
                {
                    if (timeout > 0)
                    {
                        cts.CancelAfter(TimeSpan.FromSeconds(timeout));
                    }
                    HttpResponseMessage rsp = content == null
                        ? await client.GetAsync(url, cts.Token)
                        : await client.PostAsync(url, content, cts.Token);
                    byte[] data = await rsp.Content.ReadAsByteArrayAsync(cts.Token);
                    if (!rsp.IsSuccessStatusCode)
                    {
                        error = "HTTP/1.1 " + (int)rsp.StatusCode + " " + rsp.ReasonPhrase;
                    }
                    downloadHandler = new DownloadHandler(data);
                }
            }
            catch (Exception e)
            {
                error = e.Message;
            }
        }

        public void Dispose()
        {
            if (content != null)
            {
                content.Dispose();
            }
        }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequestAsyncOperation(Task task) : base(task)
        {
        }
    }

    public class DownloadHandler
    {
        public DownloadHandler(byte[] data)
        {
            this.data = data;
        }

        public byte[] data { get; private set; }

        public string text
        {
            get
            {
                return System.Text.Encoding.UTF8.GetString(data);
            }
        }
    }
}
