using UnityEngine;

namespace EVVONEX.Core
{
    /// <summary>
    /// Loads an asset by its path under Resources.
    /// </summary>
    public static class ResourcesHelper
    {
        public static Object Load(string path)
        {
            return Resources.Load(path);
        }
    }
}
