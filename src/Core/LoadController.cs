using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;

namespace EVVONEX.Core
{
    /// <summary>
    /// 文件加载，本地路径或http地址。
    /// </summary>
    public class LoadController : MonoBehaviour
    {
        private static LoadController instance;

        public static LoadController Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new GameObject("LoadController").AddComponent<LoadController>();
                }
                return instance;
            }
        }

        /// <summary>
        /// 回调在之后的帧收到文件内容，失败时为null。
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
                if (string.IsNullOrEmpty(wReq.error))
                {
                    bytes = wReq.downloadHandler.data;
                }
                wReq.Dispose();
            }
            else
            {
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
