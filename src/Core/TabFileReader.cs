using System.Collections.Generic;
using UnityEngine;

namespace EVVONEX.Core
{
    /// <summary>
    /// Reads a tab-separated table under Resources/Config: the first line names the columns and is
    /// skipped, blank lines too.
    /// </summary>
    public static class TabFileReader
    {
        public static List<string[]> ReadRows(string tableName)
        {
            List<string[]> rows = new List<string[]>();
            TextAsset asset = Resources.Load("Config/" + tableName) as TextAsset;
            if (asset == null)
            {
                return rows;
            }
            string[] lines = asset.text.Split('\n');
            for (int i = 1; i < lines.Length; i++)
            {
                string line = lines[i].TrimEnd('\r');
                if (line.Length > 0)
                {
                    rows.Add(line.Split('\t'));
                }
            }
            return rows;
        }
    }
}
