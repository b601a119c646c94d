using System.Collections.Generic;
using System.IO;

namespace EVVONEX.Core
{
    /// <summary>
    /// Keeps track of the C# .dll files a hot update brings.
    /// </summary>
    public class CSharpDllLoadHelp
    {
        private static CSharpDllLoadHelp instance;

        // .dll files the update adds
        private List<string> dllList = new List<string>();

        public static CSharpDllLoadHelp Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new CSharpDllLoadHelp();
                }
                return instance;
            }
        }

        /// <summary>
        /// Notes a changed file of the update when it is a .dll.
        /// </summary>
        public void CheckDllUpdate(string relatePath, bool isAdd)
        {
            if (!relatePath.EndsWith(".dll"))
            {
                return;
            }
            dllList.Remove(relatePath);
            if (isAdd)
            {
                dllList.Add(relatePath);
            }
        }

        /// <summary>
        /// Called when the update's files are in place; new .dll files take effect at the next
        /// start, so the flow goes on at once.
        /// </summary>
        public void CheckDllDirty(BaseDelegate callback)
        {
            callback();
        }

        /// <summary>
        /// True when every .dll the update added is in the resource folder.
        /// </summary>
        public bool CheckDllRes()
        {
            for (int i = 0; i < dllList.Count; ++i)
            {
                if (!File.Exists(PathManager.BaseInfoPath + dllList[i]))
                {
                    return false;
                }
            }
            return true;
        }
    }
}
