// Stand-in for the Unity engine: an asset bundle. The bundle file is text, one sprite a line:
// "name width height".
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        private List<Object> assets = new List<Object>();

        /// <summary>
        /// Any bytes give a bundle, lines without three fields skipped; Unity returns null for data
        /// that is no bundle.
        /// </summary>
        public static AssetBundle LoadFromMemory(byte[] binary)
        {
            AssetBundle ab = new AssetBundle();
            foreach (string line in Encoding.UTF8.GetString(binary).Split('\n'))
            {
                string[] parts = line.Trim().Split(' ');
                if (parts.Length == 3)
                {
                    Sprite sp = new Sprite();
                    sp.name = parts[0];
                    sp.rect = new Rect(0, 0, float.Parse(parts[1]), float.Parse(parts[2]));
                    ab.assets.Add(sp);
                }
            }
            return ab;
        }

        public T[] LoadAllAssets<T>() where T : Object
        {
            List<T> result = new List<T>();
            foreach (Object asset in assets)
            {
                if (asset is T t)
                {
                    result.Add(t);
                }
            }
            return result.ToArray();
        }
    }
}
