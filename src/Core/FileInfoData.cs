/*
 * Stores an unchangeable path, MD5 and resource kind for one file, plus a failure count that
 * SetFinishState raises by one on each failed download.
 */
namespace EVVONEX.Core
{
    /// <summary>
    /// One hot-update file entry.
    /// </summary>
    public class FileInfoData
    {
        private string relatePath;
        private string md5;
        private EResType resType;
        // failed downloads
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
        /// Records a download result; a failure adds one to FailtureTime.
        /// </summary>
        public void SetFinishState(bool isFinish)
        {
            // A success does nothing, so the count keeps earlier failures: two failures and then a
            // success leave it at 2.
            if (!isFinish)
            {
                ++failtureTime;
            }
        }
    }

    /// <summary>
    /// None is value 0, the default, so a field that was never set reads as None.
    /// </summary>
    public enum EResType
    {
        None,
        Hot,    // hot-update file
        Op,     // optional file
    }
}
