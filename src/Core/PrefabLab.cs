using System.Collections.Generic;
using UnityEngine;

namespace EVVONEX.Core
{
    /// <summary>
    /// Loads prefab assets by path for their requests and keeps them until released.
    /// </summary>
    public class PrefabLab
    {
        private static PrefabLab instance;
        private List<ResRequest> requestList = new List<ResRequest>();
        private Dictionary<string, GameObject> loadedDic = new Dictionary<string, GameObject>();

        public static PrefabLab Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new PrefabLab();
                }
                return instance;
            }
        }

        /// <summary>
        /// The asset is loaded on a later frame; the callback gets it, or null when there is none.
        /// </summary>
        public void RequestRes(ResRequest rr)
        {
            requestList.Add(rr);
        }

        /// <summary>
        /// Releases the asset loaded for resName.
        /// </summary>
        public void RemoveRes(string resName)
        {
            // A prefab cannot be unloaded by itself: once nothing holds it, the engine frees it.
            if (loadedDic.Remove(resName))
            {
                Resources.UnloadUnusedAssets();
            }
        }

        /// <summary>
        /// Loads what was requested before this frame; the game's main loop calls this each frame.
        /// </summary>
        public void Update()
        {
            if (requestList.Count == 0)
            {
                return;
            }
            ResRequest[] requests = requestList.ToArray();
            requestList.Clear();
            for (int i = 0; i < requests.Length; i++)
            {
                ResRequest rr = requests[i];
                GameObject asset = Resources.Load(rr.resName) as GameObject;
                if (asset != null)
                {
                    loadedDic[rr.resName] = asset;
                }
                rr.callback(rr.resName, asset);
            }
        }
    }
}
