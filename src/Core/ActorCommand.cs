namespace EVVONEX.Core
{
    /// <summary>
    /// A command run by an actor in its own update; a newer command replaces the running one.
    /// </summary>
    public abstract class ActorCommand
    {
        public abstract void Start(Actor actor);

        /// <summary>
        /// One frame of the command; true when it is finished.
        /// </summary>
        public virtual bool Execute(Actor actor)
        {
            return true;
        }
    }
}
