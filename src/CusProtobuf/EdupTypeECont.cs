namespace CusProtobuf
{
    /// <summary>
    /// Kind of map.
    /// </summary>
    public enum EdupTypeECont
    {
        City = 0,
        Outdoor = 1,
        Dungeon = 2,
    }
}
