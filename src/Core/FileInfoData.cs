namespace EVVONEX.Core
{
    /// <summary>
    /// 一个热更文件的信息。
    /// </summary>
    public class FileInfoData
    {
        private string relatePath;
        private string md5;
        private EResType resType;
        // 下载失败次数
        private int failtureTime = 0;

        public FileInfoData(string relatePath, string md5, EResType resType)
        {
            this.relatePath = relatePath;
            this.md5 = md5;
            this.resType = resType;
        }

        public string RelatePath
        {
            get
            {
                return relatePath;
            }
        }

        public string MD5
        {
            get
            {
                return md5;
            }
        }

        public EResType ResType
        {
            get
            {
                return resType;
            }
        }

        public int FailtureTime
        {
            get
            {
                return failtureTime;
            }
        }

        /// <summary>
        /// 记录一次下载结果，失败时累计失败次数。
        /// </summary>
        public void SetFinishState(bool isFinish)
        {
            if (!isFinish)
            {
                ++failtureTime;
            }
        }
    }

    public enum EResType
    {
        None,
        Hot,    // 热更资源
        Op,     // 可选资源
    }
}
