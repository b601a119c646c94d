using System.Collections.Generic;

namespace EVVONEX.Core
{
    /// <summary>
    /// Titles (Config/HonorTable: id, icon sprite id).
    /// </summary>
    public static class HonorTable
    {
        private static Dictionary<int, int> icons;

        /// <summary>
        /// The title's icon sprite id, or 0 for an unknown title.
        /// </summary>
        public static int GetHonorIcon(int honorID)
        {
            if (icons == null)
            {
                icons = new Dictionary<int, int>();
                foreach (string[] row in TabFileReader.ReadRows("HonorTable"))
                {
                    icons[int.Parse(row[0])] = int.Parse(row[1]);
                }
            }
            int icon;
            icons.TryGetValue(honorID, out icon);
            return icon;
        }
    }
}
