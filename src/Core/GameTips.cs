/*
 * Supplies the text shown on the loading and update screens, each string coming from a line of a
 * text resource when one is loaded and from a built-in default otherwise. Instance.Init reads
 * Resources "Loading/hot_tip", splits it on '\n' and stores the lines in the static tipArray. Each
 * static accessor then returns a fixed line index, so line order in the resource decides which
 * message goes where. Any accessor called before Init, or after a failed load, returns its
 * default.
 */
using UnityEngine;



namespace EVVONEX.Core
{
	public class GameTips
    {
        /// <summary>
        /// Created on first read of Instance; Init runs only when a caller invokes it explicitly.
        /// </summary>
        private static GameTips instance = null;

        private static string Ch_Loading_Req    = "正在获取前往天使大陆的许可…";
        private static string Ch_Loading_Update = "正在通往天使大陆";
        private static string Ch_Loading_Finish = "一切已经就绪，准备好进入天使大陆吧";


        private static string Ch_Warning =
            "抵制不良游戏，拒绝盗版游戏。注意自我保护，谨防上当受骗。适度游戏益脑，沉迷游戏伤身。合理安排时间，享受健康生活。";


        private static string Ch_New_Version_Tip = "勇士，准备好进入天使大陆吧";
        /// <summary>
        /// Holds a {0} placeholder; Cur_version and Target_Version return it unformatted, so
        /// callers fill in the version.
        /// </summary>
        private static string Ch_Cur_version = "当前版本:{0}";
        private static string Ch_Target_Version = "最新版本:{0}";

        private static string Ch_Tip_Title = "提示";

        private static string Ch_Memery = "非常抱歉，检测到您的设备存储空间不足，#n请清理合适的空间以运行游戏";

        private static string Ch_ResHotFail = "资源下载失败，请重新再请求";
        private static string Ch_PhpFile = "资源下载失败，请重新再请求";

        private static string Ch_NoNetwork = "网络连接失败，请检查网络环境后,重新启动游戏。";
        private static string Ch_HotRes = "正在解析资源，不消耗流量。";

        private static string Ch_ForceRes = "亲爱的冒险家，当前游戏版本有重大优化。#n请点击确定下载新的安装包并按提示安装，#n享受更好的游戏世界。";


        /// <summary>
        /// Shared by all accessors; stays null until Init finds the asset.
        /// </summary>
        private static string[] tipArray = null;
        public GameTips() { }
        public static GameTips Instance
        {
            get {
                if (instance == null)
                {
                    instance = new GameTips();
                }
                return instance;
            }
        }

		/// <summary>
		/// If the asset is missing, tipArray is left as it was, so earlier loaded lines or defaults
		/// stay in use.
		/// </summary>
		public void Init ()
		{
            //解析文件
            TextAsset asset  =  Resources.Load("Loading/hot_tip") as TextAsset;
            if (asset != null)
            {
                string textString = asset.text;
                // A trailing newline adds a final empty element that counts toward the length
                // checks, e.g. twelve lines plus a final newline give 13 elements, and DealRes
                // then returns "".
                tipArray = textString.Split('\n');
            }
		}

        public static string Loading_Req()
        {
            string tips = Ch_Loading_Req;
            // The first twelve accessors share one threshold of 12 elements, so the file replaces
            // indices 0 to 11 together or not at all.
            if (tipArray != null && tipArray.Length >= 12)
            {
                tips = tipArray[0];
            }
            return tips;
        }

        public static string Loading_Update()
        {
            string tips = Ch_Loading_Update;
            if (tipArray != null && tipArray.Length >= 12)
            {
                tips = tipArray[1];
            }
            return tips;
        }

        public static string Loading_Finish()
        {
            string tips = Ch_Loading_Finish;
            if (tipArray != null && tipArray.Length >= 12)
            {
                tips = tipArray[2];
            }
            return tips;
        }

        public static string Warning()
        {
            string tips = Ch_Warning;
            if (tipArray != null && tipArray.Length >= 12)
            {
                tips = tipArray[3];
            }
            return tips;
        }

        public static string New_Version_Tip()
        {
            string tips = Ch_New_Version_Tip;
            if (tipArray != null && tipArray.Length >= 12)
            {
                tips = tipArray[4];
            }
            return tips;
        }

        public static string Cur_version()
        {
            string tips = Ch_Cur_version;
            if (tipArray != null && tipArray.Length >= 12)
            {
                tips = tipArray[5];
            }
            return tips;
        }

        public static string Target_Version()
        {
            string tips = Ch_Target_Version;
            if (tipArray != null && tipArray.Length >= 12)
            {
                tips = tipArray[6];
            }
            return tips;
        }

        public static string Tip_Title()
        {
            string tips = Ch_Tip_Title;
            if (tipArray != null && tipArray.Length >= 12)
            {
                tips = tipArray[7];
            }
            return tips;
        }

        public static string Memery()
        {
            string tips = Ch_Memery;
            if (tipArray != null && tipArray.Length >= 12)
            {
                tips = tipArray[8];
            }
            return tips;
        }

        public static string ResHotFail()
        {
            string tips = Ch_ResHotFail;
            if (tipArray != null && tipArray.Length >= 12)
            {
                // Index 9 here and index 10 in PhpFile are separate lines even though both
                // defaults are the same text.
                tips = tipArray[9];
            }
            return tips;
        }

        public static string PhpFile()
        {
            string tips = Ch_PhpFile;
            if (tipArray != null && tipArray.Length >= 12)
            {
                tips = tipArray[10];
            }
            return tips;
        }
        
        public static string NoNetwork()
        {
            string tips = Ch_NoNetwork;
            if (tipArray != null && tipArray.Length >= 12)
            {
                tips = tipArray[11];
            }
            return tips;
        }

        /// <summary>
        /// Needs a thirteenth element; with exactly 12 it falls back to Ch_HotRes while the earlier
        /// twelve use the file.
        /// </summary>
        public static string DealRes()
        {
            string tips = Ch_HotRes;
            if (tipArray != null && tipArray.Length >= 13)
            {
                tips = tipArray[12];
            }
            return tips;
        }

        public static string ForceResTip()
        {
            string tips = Ch_ForceRes;
            if (tipArray != null && tipArray.Length >= 14)
            {
                tips = tipArray[13];
                // The "#n" markers become real line breaks only for file text; the Ch_ForceRes
                // default is returned with its markers unchanged, and Memery never converts them.
                tips = tips.Replace("#n", "\n");
            }
            return tips;
        }

        /// <summary>
        /// Falls back to the same Ch_HotRes default as DealRes but reads index 14, so it needs at
        /// least fifteen elements.
        /// </summary>
        public static string VerifyRes()
        {
            string tips = Ch_HotRes;
            if (tipArray != null && tipArray.Length >= 15)
            {
                tips = tipArray[14];
            }
            return tips;
        }
    }
}
