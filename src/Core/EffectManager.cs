namespace EVVONEX.Core
{
    /// <summary>
    /// Effects kept for reuse.
    /// </summary>
    public class EffectManager
    {
        private static EffectManager instance;

        public static EffectManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new EffectManager();
                }
                return instance;
            }
        }

        /// <summary>
        /// Frees what has not been used for the given time.
        /// No effects are loaded in this build, so nothing is kept to remove.
        /// </summary>
        public void ForceRemoveUnUsedFX(float t)
        {
        }
    }
}
