using System.Collections.Generic;

namespace EVVONEX.Core
{
    /// <summary>
    /// Localised texts by id (Config/TextTable: id, text).
    /// </summary>
    public static class TextTable
    {
        private static Dictionary<int, string> texts;

        /// <summary>
        /// The text, or an empty string for an unknown id.
        /// </summary>
        public static string GetTextByID(int id)
        {
            if (texts == null)
            {
                texts = new Dictionary<int, string>();
                foreach (string[] row in TabFileReader.ReadRows("TextTable"))
                {
                    texts[int.Parse(row[0])] = row[1];
                }
            }
            string text;
            if (texts.TryGetValue(id, out text))
            {
                return text;
            }
            return string.Empty;
        }
    }
}
