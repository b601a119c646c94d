using System.IO;

namespace EVVONEX.Core
{
    /// <summary>
    /// 热更文件记录: 安装包内、持久化目录和临时下载目录各一个文件字典对。
    /// </summary>
    public static class LoadResPolicy
    {
        private static FileInfoDicPair inPackagePair = new FileInfoDicPair(EPairType.InPackage);
        private static FileInfoDicPair persistentPair = new FileInfoDicPair(EPairType.Persistent);
        private static FileInfoDicPair tempPersistentPair = new FileInfoDicPair(EPairType.TempPersistent);
        private static PolicyType policy = PolicyType.FileAndTemp;

        // 最近一次取得的cdn info内容
        public static string hotinfofromsevContent;

        public static void ReadPairFileData(EPairType pairType, string content)
        {
            GetPair(pairType).ReadFile(content);
        }

        /// <summary>
        /// cdn的可选资源列表记入持久化信息，MD5变了的旧文件被删除。
        /// </summary>
        public static void AnalyseOptionalList(FileInfoDic list)
        {
            for (int i = 0; i < list.Count; ++i)
            {
                persistentPair.AddOp(list[i]);
            }
        }

        /// <summary>
        /// 下载本地还没有的可选资源到持久化目录。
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
        /// 删除持久化目录中不再需要的热更资源及其记录。
        /// </summary>
        public static void RemovePersistentHotResInfo(FileInfoData fileInfoData)
        {
            persistentPair.RemoveHot(fileInfoData);
            persistentPair.DeleteFile(fileInfoData);
        }

        /// <summary>
        /// 临时目录中下载好的热更资源记入持久化信息。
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
        /// 删除临时目录及其信息。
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

    // 资源加载方式
    public enum PolicyType
    {
        FileAndTemp,
        OnlineTemp,
    }
}
