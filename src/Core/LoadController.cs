/*
 * A singleton component created on first use that reads a file's bytes in a coroutine: from the
 * web for http or https paths and from disk for any other path. It then passes the path and the
 * bytes to the caller's callback.
 */
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;

namespace EVVONEX.Core
{
    /// <summary>
    /// Loads files from a local path or an http(s) URL.
    /// </summary>
    public class LoadController : MonoBehaviour
    {
        private static LoadController instance;

        public static LoadController Instance
        {
            get
            {
                // Unity's == also treats a destroyed component as null, so a new GameObject is
                // made once the old one has been destroyed.
                if (instance == null)
                {
                    instance = new GameObject("LoadController").AddComponent<LoadController>();
                }
                return instance;
            }
        }

        /// <summary>
        /// The callback gets the bytes, or null on failure, on a later frame.
        /// </summary>
        public void LoadTextContentFileAsset(string path, BaseDelegate<string, object> callback)
        {
            StartCoroutine(LoadTextContent(path, callback));
        }

        private IEnumerator LoadTextContent(string path, BaseDelegate<string, object> callback)
        {
            byte[] bytes = null;
            if (path.StartsWith("http://") || path.StartsWith("https://"))
            {
                UnityWebRequest wReq = UnityWebRequest.Get(path);
                yield return wReq.Send();
                // Any error text from the request leaves bytes null, and the callback still runs.
                if (string.IsNullOrEmpty(wReq.error))
                {
                    bytes = wReq.downloadHandler.data;
                }
                wReq.Dispose();
            }
            else
            {
                // Waits one frame so that a local read, like a download, reaches the callback on a
                // later frame.
                yield return null;
                if (File.Exists(path))
                {
                    bytes = File.ReadAllBytes(path);
                }
            }
            callback(path, bytes);
        }
    }
}
