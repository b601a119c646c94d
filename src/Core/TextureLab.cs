using System.Collections.Generic;
using UnityEngine;

namespace EVVONEX.Core
{
    /// <summary>
    /// Loads texture asset bundles (the UI atlases) on a later frame; requests with isCache keep
    /// the bundle for the next request of the same path.
    /// </summary>
    public class TextureLab
    {
        private static TextureLab instance;
        private Dictionary<string, AssetBundle> cache = new Dictionary<string, AssetBundle>();
        private Dictionary<string, List<ResRequest>> loading = new Dictionary<string, List<ResRequest>>();

        public static TextureLab Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new TextureLab();
                }
                return instance;
            }
        }

        /// <summary>
        /// The callback gets the AssetBundle, or null when the file cannot be read.
        /// </summary>
        public void RequestRes(ResRequest rr)
        {
            AssetBundle ab;
            if (cache.TryGetValue(rr.resName, out ab))
            {
                rr.callback(rr.resName, ab);
                return;
            }
            List<ResRequest> waiting;
            if (loading.TryGetValue(rr.resName, out waiting))
            {
                waiting.Add(rr);
                return;
            }
            loading[rr.resName] = new List<ResRequest> { rr };
            LoadController.Instance.LoadTextContentFileAsset(rr.resName, OnLoaded);
        }

        private void OnLoaded(string path, object obj)
        {
            byte[] bytes = obj as byte[];
            AssetBundle ab = null;
            if (bytes != null)
            {
                ab = AssetBundle.LoadFromMemory(bytes);
            }
            List<ResRequest> waiting = loading[path];
            loading.Remove(path);
            for (int i = 0; i < waiting.Count; i++)
            {
                if (ab != null && waiting[i].isCache)
                {
                    cache[path] = ab;
                }
                waiting[i].callback(path, ab);
            }
        }
    }
}
