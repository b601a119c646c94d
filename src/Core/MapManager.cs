using CusProtobuf;

namespace EVVONEX.Core
{
    /// <summary>
    /// Which maps the player may enter.
    /// </summary>
    public class MapManager
    {
        private static MapManager instance;

        public static MapManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new MapManager();
                }
                return instance;
            }
        }

        /// <summary>
        /// True for a configured map that is open (isOpen of Config/DupTable).
        /// </summary>
        public bool CheckIsOpen(int id)
        {
            DupConfigECont dupCfg = DupTable.GetDupConfigByID(id);
            if (dupCfg == null)
            {
                return false;
            }
            return dupCfg.isOpen;
        }
    }
}
