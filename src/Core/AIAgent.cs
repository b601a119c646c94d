namespace EVVONEX.Core
{
    /// <summary>
    /// Base of the agents that drive an actor.
    /// </summary>
    public class AIAgent
    {
        protected Actor owner;

        public AIAgent(Actor owner)
        {
            this.owner = owner;
        }

        /// <summary>
        /// Called from the actor's update once a frame.
        /// </summary>
        public virtual void Update()
        {
        }
    }
}
