/*
 * Settings held as keys and values, read from a text asset on the first Get and cached for later
 * calls.
 */
using System.Collections.Generic;
using UnityEngine;

namespace EVVONEX.Core
{
    /// <summary>
    /// Game settings, read from Resources/Config/settings (one "key\tvalue" a line).
    /// </summary>
    public class GameSetting
    {
        private static Dictionary<string, string> settings;

        public static string Get(string key)
        {
            if (settings == null)
            {
                settings = new Dictionary<string, string>();
                // A missing asset makes the as-cast give null, and the next line then throws.
                TextAsset asset = Resources.Load("Config/settings") as TextAsset;
                foreach (string line in asset.text.Split('\n'))
                {
                    // The trailing \r is stripped so files with Windows line ends work; for a line
                    // a\tb\tc, key a gets b and the third column is ignored. A repeated key keeps
                    // its last value.
                    string[] row = line.TrimEnd('\r').Split('\t');
                    if (row.Length > 1)
                    {
                        settings[row[0]] = row[1];
                    }
                }
            }
            string value;
            settings.TryGetValue(key, out value);
            return value;
        }

        /// <summary>
        /// 1 = titles are shown over other players.
        /// </summary>
        public static int GetShowTitle()
        {
            // Throws when show_title is missing or is not an integer.
            return int.Parse(Get("show_title"));
        }
    }
}
