using System.Collections.Generic;

namespace EVVONEX.Core
{
    /// <summary>
    /// Sound data of the downloaded resources.
    /// </summary>
    public class SoundMsgManager
    {
        private static SoundMsgManager instance;

        // sound files under the resource folder
        private List<string> soundFileList = new List<string>();

        public static SoundMsgManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new SoundMsgManager();
                }
                return instance;
            }
        }

        /// <summary>
        /// Reads the sound files of the resource folder again.
        /// </summary>
        public void Init()
        {
            soundFileList.Clear();
            ResFileManager.Instance.GetFiles(PathManager.BaseInfoPath + "sound/", ref soundFileList);
        }
    }
}
