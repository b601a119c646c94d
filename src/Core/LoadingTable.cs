using System.Collections.Generic;

namespace EVVONEX.Core
{
    /// <summary>
    /// Loading images shown between scenes, read from Resources/Config/LoadingTable (id, image path).
    /// </summary>
    public static class LoadingTable
    {
        private static int nextIndex = 0;

        /// <summary>
        /// The image of the next row, the rows in turn; null when the table has none.
        /// </summary>
        public static string FindNextLoadingImg()
        {
            List<string[]> rows = TabFileReader.ReadRows("LoadingTable");
            if (rows.Count == 0)
            {
                return null;
            }
            string img = rows[nextIndex % rows.Count][1];
            ++nextIndex;
            return img;
        }
    }
}
