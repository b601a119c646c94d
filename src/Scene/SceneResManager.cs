namespace EVVONEX.Scene
{
    /// <summary>
    /// Scene resources (map art) pooled for reuse.
    /// </summary>
    public class SceneResManager
    {
        private static SceneResManager instance;

        public static SceneResManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new SceneResManager();
                }
                return instance;
            }
        }

        /// <summary>
        /// Frees what has not been used for the given time.
        /// No map art is loaded in this build, so the pool holds nothing to remove.
        /// </summary>
        public void RemoveResInPoolNoNeed(float t)
        {
        }
    }
}
