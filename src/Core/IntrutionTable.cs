using System.Collections.Generic;

namespace EVVONEX.Core
{
    /// <summary>
    /// Intrusion states (Config/IntrutionTable: state, energy icon sprite name).
    /// </summary>
    public static class IntrutionTable
    {
        private static Dictionary<int, string> icons;

        /// <summary>
        /// The energy icon of the state, or null for an unknown state.
        /// </summary>
        public static string GetIcon(int intrusionState)
        {
            if (icons == null)
            {
                icons = new Dictionary<int, string>();
                foreach (string[] row in TabFileReader.ReadRows("IntrutionTable"))
                {
                    icons[int.Parse(row[0])] = row[1];
                }
            }
            string icon;
            icons.TryGetValue(intrusionState, out icon);
            return icon;
        }
    }
}
