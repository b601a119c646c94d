using UnityEngine;

namespace EVVONEX.Core
{
    /// <summary>
    /// Paths and addresses.
    /// </summary>
    public static class PathManager
    {
        // version service URL
        public static string DKMPHPPort = GameSetting.Get("php_url");
        // file server base URL (from the version service)
        public static string DKMPHPAdress;
        // CDN opinfo URL (from the version service)
        public static string OpInfoUrl;

        // downloaded resources
        public static string BaseInfoPath
        {
            get
            {
                return Application.persistentDataPath + "/res/";
            }
        }

        // temp download folder of the hot update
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

        // cached CDN info
        public static string CndHotInfo()
        {
            return BaseInfoPath + "cndinfo.txt";
        }

        // prefab of a story, under Resources
        public static string StoryPath(string id)
        {
            return "Story/story_" + id;
        }

        // a file shipped in the package
        public static string GetDataDownPath(string fileName)
        {
            return Application.streamingAssetsPath + "/" + fileName;
        }

        // asset bundle of a UI atlas, shipped in the package
        public static string UITexturePath(string atlasName)
        {
            return GetDataDownPath("ui/" + atlasName + ".ab");
        }
    }
}
