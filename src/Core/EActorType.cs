namespace EVVONEX.Core
{
    /// <summary>
    /// Kind of an actor in the world.
    /// </summary>
    public enum EActorType
    {
        None,
        OnLinePlayer,
        Monster,
        Npc,
        Item,
        Collection,
        Stone,// worship statue
        CountDown,// tombstone with a countdown
    }
}
