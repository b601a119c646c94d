/*
 * Plain fields for one map's config row, which DupTable fills from the columns of the tab file in
 * the same order as they are declared here.
 */
namespace CusProtobuf
{
    /// <summary>
    /// One map's config row.
    /// </summary>
    public class DupConfigECont
    {
        public int id;
        public uint dupGroup;// > 0 = grouped map
        public EdupTypeECont dupType;
        public int pvpType;// 1 = no red names in peace mode
        public uint lvlDifference;// level gap that warns when a player is hit
        public bool isOpen;// the map can be entered
    }
}
