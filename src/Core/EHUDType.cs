namespace EVVONEX.Core
{
    /// <summary>
    /// Which overhead component an actor gets.
    /// </summary>
    public enum EHUDType
    {
        None,
        Player,
        Item,
        NPC,
        Monster,
        Stone,
        Collection,
        CountDown,
    }
}
