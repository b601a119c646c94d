/*
 * Looks up map configs by id. The first call builds a cache from the DupTable rows, and every
 * later call reads only that cache.
 */
using System.Collections.Generic;
using CusProtobuf;

namespace EVVONEX.Core
{
    /// <summary>
    /// Map configs (Config/DupTable: id, dupGroup, dupType, pvpType, lvlDifference, isOpen).
    /// </summary>
    public static class DupTable
    {
        private static Dictionary<int, DupConfigECont> configs;

        /// <summary>
        /// The map's config, or null for an unknown map.
        /// </summary>
        public static DupConfigECont GetDupConfigByID(int id)
        {
            if (configs == null)
            {
                configs = new Dictionary<int, DupConfigECont>();
                // int.Parse and uint.Parse throw on a field that is not a number, and a row with
                // fewer than six columns throws on indexing.
                foreach (string[] row in TabFileReader.ReadRows("DupTable"))
                {
                    DupConfigECont config = new DupConfigECont();
                    config.id = int.Parse(row[0]);
                    config.dupGroup = uint.Parse(row[1]);
                    config.dupType = (EdupTypeECont)int.Parse(row[2]);
                    config.pvpType = int.Parse(row[3]);
                    config.lvlDifference = uint.Parse(row[4]);
                    // Only the exact text 1 opens the map; 0, true or an empty cell all give
                    // false.
                    config.isOpen = row[5] == "1";
                    // A repeated id overwrites the earlier entry, so the last row with that id is
                    // the one kept.
                    configs[config.id] = config;
                }
            }
            DupConfigECont result;
            configs.TryGetValue(id, out result);
            return result;
        }
    }
}
