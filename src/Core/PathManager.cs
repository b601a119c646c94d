using UnityEngine;

namespace EVVONEX.Core
{
    /// <summary>
    /// 路径和地址。
    /// </summary>
    public static class PathManager
    {
        // php版本服务地址
        public static string DKMPHPPort = GameSetting.Get("php_url");
        // 资源服务器地址(php返回)
        public static string DKMPHPAdress;
        // cdn可选资源信息地址(php返回)
        public static string OpInfoUrl;

        // 持久化资源目录
        public static string BaseInfoPath
        {
            get
            {
                return Application.persistentDataPath + "/res/";
            }
        }

        // 热更临时下载目录
        public static string TempInfoPath
        {
            get
            {
                return Application.persistentDataPath + "/resHot/";
            }
        }

        public static string BaseHotInfo()
        {
            return BaseInfoPath + "info.txt";
        }

        public static string TempHotInfo()
        {
            return TempInfoPath + "info.txt";
        }

        // 缓存的cdn info
        public static string CndHotInfo()
        {
            return BaseInfoPath + "cndinfo.txt";
        }

        // 安装包内的文件
        public static string GetDataDownPath(string fileName)
        {
            return Application.streamingAssetsPath + "/" + fileName;
        }
    }
}
