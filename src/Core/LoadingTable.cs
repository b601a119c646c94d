using System.Collections.Generic;
using UnityEngine;

namespace EVVONEX.Core
{
    /// <summary>
    /// Loading images shown between scenes, read from Resources/Config/LoadingTable (one
    /// "id\timage path" a line).
    /// </summary>
    public static class LoadingTable
    {
        private static int nextIndex = 0;

        /// <summary>
        /// The image of the next row, the rows in turn; null when the table has none.
        /// </summary>
        public static string FindNextLoadingImg()
        {
            TextAsset asset = Resources.Load("Config/LoadingTable") as TextAsset;
            if (asset == null)
            {
                return null;
            }
            List<string> imgList = new List<string>();
            string[] lines = asset.text.Split('\n');
            for (int i = 0; i < lines.Length; ++i)
            {
                string[] row = lines[i].TrimEnd('\r').Split('\t');
                if (row.Length > 1)
                {
                    imgList.Add(row[1]);
                }
            }
            if (imgList.Count == 0)
            {
                return null;
            }
            string img = imgList[nextIndex % imgList.Count];
            ++nextIndex;
            return img;
        }
    }
}
