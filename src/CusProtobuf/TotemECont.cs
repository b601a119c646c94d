namespace CusProtobuf
{
    /// <summary>
    /// One totem's config row.
    /// </summary>
    public class TotemECont
    {
        public uint id;
        public uint OccupantNum;// how many may occupy it
        public uint unoccupiedText;// text id
        public uint occupiedText;// text id of a format: {0} occupants of {1}
    }
}
