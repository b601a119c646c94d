using System.Collections.Generic;
using System.IO;
using Priveza;

namespace EVVONEX.Core
{
    /// <summary>
    /// Downloads the hot-update files one after another from the file server into the temp
    /// folder, checking each file's MD5.
    /// </summary>
    public class ResFromServerDealer
    {
        private Queue<FileInfoData> loadQueue;
        private int totalCount = 0;
        private int finishCount = 0;
        // the file being downloaded
        private FileInfoData loadingData = null;
        // the file that failed, waiting for OnFailLoad
        private FileInfoData failData = null;
        private BaseDelegate finishCallback;
        private BaseDelegate<FileInfoData> failCallback;

        public void StartLoadRes(Queue<FileInfoData> queue, BaseDelegate onFinish, BaseDelegate<FileInfoData> onFail)
        {
            loadQueue = queue;
            totalCount = queue.Count;
            finishCount = 0;
            finishCallback = onFinish;
            failCallback = onFail;
        }

        /// <summary>
        /// Starts the next download when none is running, calls back once all are done, and
        /// returns the share of files done, 0 to 1.
        /// </summary>
        public float Update()
        {
            if (loadingData == null && failData == null)
            {
                if (loadQueue.Count > 0)
                {
                    LoadRes(loadQueue.Dequeue());
                }
                else if (finishCallback != null)
                {
                    BaseDelegate callback = finishCallback;
                    finishCallback = null;
                    callback();
                }
            }
            if (totalCount == 0)
            {
                return 1;
            }
            return (float)finishCount / totalCount;
        }

        /// <summary>
        /// Downloads the failed file again.
        /// </summary>
        public void OnFailLoad()
        {
            if (failData != null)
            {
                FileInfoData data = failData;
                failData = null;
                LoadRes(data);
            }
        }

        /// <summary>
        /// When the network is back, the failed file is downloaded again.
        /// </summary>
        public void OnNetWorkRecover(bool isNetwork)
        {
            if (isNetwork)
            {
                OnFailLoad();
            }
        }

        private void LoadRes(FileInfoData data)
        {
            loadingData = data;
            LoadController.Instance.LoadTextContentFileAsset(PathManager.DKMPHPAdress + data.RelatePath, OnResLoaded);
        }

        private void OnResLoaded(string path, object obj)
        {
            FileInfoData data = loadingData;
            loadingData = null;
            byte[] bytes = obj as byte[];
            if (bytes != null && Md5.GetMd5(bytes) == data.MD5)
            {
                string filePath = PathManager.TempInfoPath + data.RelatePath;
                Directory.CreateDirectory(Path.GetDirectoryName(filePath));
                File.WriteAllBytes(filePath, bytes);
                LoadResPolicy.AddTempPersistentHotRes(data);
                ++finishCount;
            }
            else
            {
                data.SetFinishState(false);
                failData = data;
                failCallback(data);
            }
        }
    }
}
