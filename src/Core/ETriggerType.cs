namespace EVVONEX.Core
{
    /// <summary>
    /// Kind of map node (nodeType of Config/MapNodeTable).
    /// </summary>
    public enum ETriggerType
    {
        None = 0,
        NPC = 1,
        SafeZone = 2,
    }
}
