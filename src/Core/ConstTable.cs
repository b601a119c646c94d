using System.Collections.Generic;

namespace EVVONEX.Core
{
    /// <summary>
    /// Game constants by id, as text (Config/ConstTable: id, content).
    /// </summary>
    public static class ConstTable
    {
        private static Dictionary<int, string> contents;

        /// <summary>
        /// The value, or an empty string for an unknown id.
        /// </summary>
        public static string GetContentByID(int id)
        {
            if (contents == null)
            {
                contents = new Dictionary<int, string>();
                foreach (string[] row in TabFileReader.ReadRows("ConstTable"))
                {
                    contents[int.Parse(row[0])] = row[1];
                }
            }
            string content;
            if (contents.TryGetValue(id, out content))
            {
                return content;
            }
            return string.Empty;
        }
    }
}
