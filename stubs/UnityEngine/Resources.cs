// Stand-in for the Unity engine: Resources read from files under Application.dataPath/Resources.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public sealed class Resources
    {
        static readonly Dictionary<string, Object> s_cache = new Dictionary<string, Object>();

        internal static void ClearCache()
        {
            s_cache.Clear();
        }

        static string Root { get { return Path.Combine(Application.dataPath, "Resources"); } }

        /// <summary>The asset at that path (file name without its extension), or null.</summary>
        public static Object Load(string path)
        {
            path = path.Replace('\\', '/').TrimEnd('/');
            Object cached;
            if (s_cache.TryGetValue(path, out cached)) return cached;
            string dir = Path.Combine(Root, Path.GetDirectoryName(path) ?? string.Empty);
            string fileName = Path.GetFileName(path);
            if (!Directory.Exists(dir)) return null;
            string file = Directory.GetFiles(dir).OrderBy(f => f, StringComparer.Ordinal)
                .FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == fileName);
            Object asset = file == null ? null : LoadFile(file);
            if (asset != null) s_cache[path] = asset;
            return asset;
        }

        /// <summary>
        /// The first file of that name in ordinal order is loaded and then dropped if it is not of
        /// the type asked for, so x.png hides x.txt from a TextAsset request; Unity picks the
        /// same-named asset of the asked type.
        /// </summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            Object asset = Load(path);
            return systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        /// <summary>The assets of type T directly in that folder, in ordinal name order.</summary>
        public static T[] LoadAll<T>(string path) where T : Object
        {
            string folder = path.Replace('\\', '/').TrimEnd('/');
            string dir = Path.Combine(Root, folder);
            if (!Directory.Exists(dir)) return new T[0];
            return Directory.GetFiles(dir)
                .Select(f => Path.GetFileNameWithoutExtension(f))
                .Distinct()
                .OrderBy(n => n, StringComparer.Ordinal)
                .Select(n => Load((folder.Length > 0 ? folder + "/" : string.Empty) + n) as T)
                .Where(a => a != null)
                .ToArray();
        }

        /// <summary>
        /// Does nothing in this stub, unlike Unity, which unloads the assets that nothing
        /// references.
        /// </summary>
        public static void UnloadUnusedAssets()
        {
        }

        static Object LoadFile(string file)
        {
            string name = Path.GetFileNameWithoutExtension(file);
            Object asset;
            switch (Path.GetExtension(file).ToLowerInvariant())
            {
                case ".png":
                    Texture2D texture = new Texture2D(0, 0);
                    texture.LoadImage(File.ReadAllBytes(file));
                    asset = texture;
                    break;
                case ".xml":
                case ".txt":
                case ".bytes":
                    asset = new TextAsset(File.ReadAllText(file));
                    break;
                case ".prefab":
                    asset = StandIn.BuildPrefab(name, File.ReadAllLines(file));
                    break;
                case ".wav":
                    asset = AudioClip.FromWav(File.ReadAllBytes(file));
                    if (asset == null) return null;
                    break;
                default:
                    return null;
            }
            asset.name = name;
            return asset;
        }
    }
}
