using System.IO;
using Priveza;

namespace EVVONEX.Core
{
    /// <summary>
    /// Checks the downloaded resources against the CDN info.
    /// </summary>
    public class ResUpdateCheck
    {
        private static ResUpdateCheck instance;

        public static ResUpdateCheck Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new ResUpdateCheck();
                }
                return instance;
            }
        }

        /// <summary>
        /// True when every file of the list is in the resource folder with its MD5.
        /// </summary>
        public bool Check(FileInfoDic list)
        {
            for (int i = 0; i < list.Count; ++i)
            {
                FileInfoData data = list[i];
                string path = PathManager.BaseInfoPath + data.RelatePath;
                if (!File.Exists(path) || Md5.GetMd5(File.ReadAllBytes(path)) != data.MD5)
                {
                    return false;
                }
            }
            return true;
        }
    }
}
