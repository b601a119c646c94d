namespace EVVONEX.Core
{
    /// <summary>
    /// A request for one asset: its path and the callback that gets (path, asset or null).
    /// </summary>
    public class ResRequest
    {
        public string resName;
        public BaseDelegate<string, object> callback;
        // true for UI atlases, which stay loaded once loaded
        public bool isCache;

        public ResRequest(string resName, BaseDelegate<string, object> callback, bool isCache)
        {
            this.resName = resName;
            this.callback = callback;
            this.isCache = isCache;
        }
    }
}
