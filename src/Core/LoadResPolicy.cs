using System.IO;

namespace EVVONEX.Core
{
    /// <summary>
    /// Hot-update bookkeeping: one FileInfoDicPair each for the package, the persistent folder and
    /// the temp download folder.
    /// </summary>
    public static class LoadResPolicy
    {
        private static FileInfoDicPair inPackagePair = new FileInfoDicPair(EPairType.InPackage);
        private static FileInfoDicPair persistentPair = new FileInfoDicPair(EPairType.Persistent);
        private static FileInfoDicPair tempPersistentPair = new FileInfoDicPair(EPairType.TempPersistent);
        private static PolicyType policy = PolicyType.FileAndTemp;

        // the last CDN info content
        public static string hotinfofromsevContent;

        public static void ReadPairFileData(EPairType pairType, string content)
        {
            GetPair(pairType).ReadFile(content);
        }

        /// <summary>
        /// Records the CDN's optional list in the persistent info; a stale file whose MD5 changed is
        /// deleted.
        /// </summary>
        public static void AnalyseOptionalList(FileInfoDic list)
        {
            for (int i = 0; i < list.Count; ++i)
            {
                persistentPair.AddOp(list[i]);
            }
        }

        /// <summary>
        /// Downloads the optional files not yet on disk into the persistent folder.
        /// </summary>
        public static void OnLoadOptionalRes()
        {
            FileInfoDic opDic = persistentPair.GetOpInfoDic();
            for (int i = 0; i < opDic.Count; ++i)
            {
                string relatePath = opDic[i].RelatePath;
                if (!File.Exists(PathManager.BaseInfoPath + relatePath))
                {
                    LoadController.Instance.LoadTextContentFileAsset(PathManager.DKMPHPAdress + relatePath, OnOptionalResLoaded);
                }
            }
        }

        private static void OnOptionalResLoaded(string path, object obj)
        {
            byte[] bytes = obj as byte[];
            if (bytes != null)
            {
                string filePath = PathManager.BaseInfoPath + path.Substring(PathManager.DKMPHPAdress.Length);
                Directory.CreateDirectory(Path.GetDirectoryName(filePath));
                File.WriteAllBytes(filePath, bytes);
            }
        }

        /// <summary>
        /// Drops a hot file no longer needed from the persistent info and the disk.
        /// </summary>
        public static void RemovePersistentHotResInfo(FileInfoData fileInfoData)
        {
            persistentPair.RemoveHot(fileInfoData);
            persistentPair.DeleteFile(fileInfoData);
        }

        /// <summary>
        /// Records a file downloaded into the temp folder in the temp info.
        /// </summary>
        public static void AddTempPersistentHotRes(FileInfoData fileInfoData)
        {
            tempPersistentPair.AddHot(fileInfoData);
        }

        /// <summary>
        /// Records the files downloaded into the temp folder in the persistent info.
        /// </summary>
        public static void SaveTempToPersistent()
        {
            FileInfoDic hotDic = tempPersistentPair.GetHotInfoDic();
            for (int i = 0; i < hotDic.Count; ++i)
            {
                persistentPair.AddHot(hotDic[i]);
            }
        }

        public static void SetPolicy(PolicyType policyType)
        {
            policy = policyType;
        }

        public static void UpdatePersistenVersion(string version)
        {
            persistentPair.UpdateVersion(version);
        }

        public static void UpdateTempPersistenVersion(string version)
        {
            tempPersistentPair.UpdateVersion(version);
        }

        public static void WritePersistenToLocal()
        {
            persistentPair.WriteFile();
        }

        public static void WriteTempPersistenToLocal()
        {
            tempPersistentPair.WriteFile();
        }

        /// <summary>
        /// Deletes the temp folder and its info.
        /// </summary>
        public static void OnDestroyTempPersistInfo()
        {
            tempPersistentPair.OnOverInstall();
            tempPersistentPair.Reset();
        }

        private static FileInfoDicPair GetPair(EPairType pairType)
        {
            switch (pairType)
            {
                case EPairType.InPackage:
                    return inPackagePair;
                case EPairType.Persistent:
                    return persistentPair;
                default:
                    return tempPersistentPair;
            }
        }
    }

    // resource load policy
    public enum PolicyType
    {
        FileAndTemp,
        OnlineTemp,
    }
}
