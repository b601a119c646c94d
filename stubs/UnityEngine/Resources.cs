// Stand-in for the Unity engine: loads assets from the Resources folder beside the game.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        private static Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        /// <summary>
        /// Reads Resources/path.* : .txt gives a TextAsset, .png a Texture, .prefab a GameObject (see
        /// GameObject.LoadPrefab); null when absent.
        /// </summary>
        public static Object Load(string path)
        {
            Object asset;
            if (loaded.TryGetValue(path, out asset))
            {
                return asset;
            }
            string fullPath = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            string dir = Path.GetDirectoryName(fullPath);
            if (!Directory.Exists(dir))
            {
                return null;
            }
            foreach (string file in Directory.GetFiles(dir, Path.GetFileName(fullPath) + ".*"))
            {
                asset = LoadFile(file);
                if (asset != null)
                {
                    asset.name = Path.GetFileNameWithoutExtension(file);
                    loaded[path] = asset;
                    return asset;
                }
            }
            return null;
        }

        /// <summary>
        /// Every asset of a type in a Resources folder; MoonSharp's script loader asks for its
        /// Lua scripts this way when it finds the engine.
        /// </summary>
        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            List<Object> assets = new List<Object>();
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            if (Directory.Exists(dir))
            {
                foreach (string file in Directory.GetFiles(dir))
                {
                    Object asset = Load(Path.Combine(path, Path.GetFileNameWithoutExtension(file)));
                    if (systemTypeInstance.IsInstanceOfType(asset))
                    {
                        assets.Add(asset);
                    }
                }
            }
            return assets.ToArray();
        }

        public static void UnloadAsset(Object assetToUnload)
        {
            foreach (KeyValuePair<string, Object> pair in loaded)
            {
                if (pair.Value == assetToUnload)
                {
                    loaded.Remove(pair.Key);
                    return;
                }
            }
        }

        /// <summary>
        /// The stand-in keeps no count of who holds an asset: every loaded asset is let go, and the
        /// next Load reads it again.
        /// </summary>
        public static void UnloadUnusedAssets()
        {
            loaded.Clear();
        }

        private static Object LoadFile(string file)
        {
            switch (Path.GetExtension(file))
            {
                case ".txt":
                    return new TextAsset(File.ReadAllText(file));
                case ".png":
                    return new Texture();
                case ".prefab":
                    return GameObject.LoadPrefab(File.ReadAllText(file));
            }
            return null;
        }
    }
}
