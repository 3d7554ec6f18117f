// Stand-in for UnityEngine (Unity is not here): loading the data assets, JSON files in Resources/ beside the build.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");

        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));

        public static T[] LoadAll<T>(string path) where T : Object
        {
            string folder = Path.Combine(Root, path);
            if (!Directory.Exists(folder))
                return new T[0];
            return Directory.GetFiles(folder, "*.json", SearchOption.AllDirectories)
                .Select(file => Path.GetRelativePath(Root, file).Replace('\\', '/')[..^5])
                .OrderBy(Path.GetDirectoryName, StringComparer.Ordinal).ThenBy(Path.GetFileName, StringComparer.Ordinal)
                .Select(asset => Load(asset, typeof(T))).OfType<T>().ToArray();
        }

        /// <summary>
        /// Does nothing in this stub, whereas Unity frees the asset, so here the cached copy stays
        /// and later loads return it.
        /// </summary>
        public static void UnloadAsset(Object assetToUnload)
        {
        }

        public static void UnloadUnusedAssets()
        {
        }

        internal static Object Load(string path, Type type)
        {
            if (!cache.TryGetValue(path, out Object asset))
            {
                string file = Path.Combine(Root, path + ".json");
                if (!File.Exists(file))
                    return null;
                asset = Description.Asset(JsonUtility.Parse(File.ReadAllText(file)), Path.GetFileName(path), created => cache[path] = created);
            }
            return Description.Pick(asset, type);
        }

        internal static void ResetCache() => cache.Clear();
    }
}
