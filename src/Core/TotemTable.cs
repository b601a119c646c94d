/*
 * Looks up totem configs by id. The first call fills a cache from the TotemTable rows, and every
 * later call reads only that cache.
 */
using System.Collections.Generic;
using CusProtobuf;

namespace EVVONEX.Core
{
    /// <summary>
    /// Totems (Config/TotemTable: id, OccupantNum, unoccupiedText, occupiedText).
    /// </summary>
    public static class TotemTable
    {
        private static Dictionary<uint, TotemECont> configs;

        /// <summary>
        /// The totem's config, or null for an unknown totem.
        /// </summary>
        public static TotemECont GetTotemEContByID(uint id)
        {
            if (configs == null)
            {
                configs = new Dictionary<uint, TotemECont>();
                // Each row needs four numeric columns with no sign; a negative, non-numeric or
                // missing field throws while loading.
                foreach (string[] row in TabFileReader.ReadRows("TotemTable"))
                {
                    TotemECont config = new TotemECont();
                    config.id = uint.Parse(row[0]);
                    config.OccupantNum = uint.Parse(row[1]);
                    config.unoccupiedText = uint.Parse(row[2]);
                    config.occupiedText = uint.Parse(row[3]);
                    // A repeated id overwrites the earlier entry, so the last row with that id is
                    // kept.
                    configs[config.id] = config;
                }
            }
            TotemECont result;
            configs.TryGetValue(id, out result);
            return result;
        }
    }
}
