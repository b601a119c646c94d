namespace EVVONEX.Core
{
    /// <summary>
    /// Actor models kept for reuse.
    /// </summary>
    public class ActorResManager
    {
        private static ActorResManager instance;

        public static ActorResManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new ActorResManager();
                }
                return instance;
            }
        }

        /// <summary>
        /// Frees what has not been used for the given time.
        /// No actor models are loaded in this build, so nothing is kept to remove.
        /// </summary>
        public void ForceRemoveActorRes(float t)
        {
        }
    }
}
