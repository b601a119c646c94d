using System.Collections.Generic;

namespace EVVONEX.Core
{
    /// <summary>
    /// Peak levels (Config/PeakLvlTable: first level, icon sprite name), in rising order.
    /// </summary>
    public static class PeakLvlTable
    {
        private static List<string[]> rows;

        /// <summary>
        /// The icon of the highest peak level reached, or string.Empty below the first.
        /// </summary>
        public static string GetPeakLvlIcon(int level)
        {
            if (rows == null)
            {
                rows = TabFileReader.ReadRows("PeakLvlTable");
            }
            string icon = string.Empty;
            for (int i = 0; i < rows.Count; i++)
            {
                if (level >= int.Parse(rows[i][0]))
                {
                    icon = rows[i][1];
                }
            }
            return icon;
        }
    }
}
