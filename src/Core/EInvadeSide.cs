namespace EVVONEX.Core
{
    /// <summary>
    /// Side of an actor in an invasion (ActorData.invadeID).
    /// </summary>
    public enum EInvadeSide
    {
        none = 0,
        defense = 1,
        invade = 2,
    }
}
