// Stand-in for the Unity engine (UnityEngine): Resources (text, ScriptableObject JSON, art placeholders, prefabs via Engine.MakeAsset).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly string[] textExtensions = { ".txt", ".json", ".bytes", ".csv", ".xml", ".html", ".htm", ".yaml", "" };
        private static readonly Dictionary<(string, string), Object> cache = new Dictionary<(string, string), Object>();

        /// <summary>
        /// Assets are read from a Resources folder beside the running program, unlike Unity, which
        /// packs every Resources folder under Assets into the build.
        /// </summary>
        public static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");

        internal static void ClearCache() => cache.Clear();

        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));

        // One object per asset, as in the engine: a later load of the same path (as the same or a base type) gives it again.
        public static Object Load(string path, Type type)
        {
            path = Normalize(path);
            var key = (path, Kind(type));
            if (cache.TryGetValue(key, out Object cached) && Object.IsAlive(cached))
            {
                if (type.IsInstanceOfType(cached)) return cached;
                if (cached is GameObject go && typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
            }
            Object result = LoadUncached(path, type);
            if (result != null) cache[key] = result is Component c ? c.gameObject : result;
            return result;
        }

        private static string Kind(Type type)
        {
            if (typeof(ScriptableObject).IsAssignableFrom(type)) return "ScriptableObject";
            if (typeof(Component).IsAssignableFrom(type) || type == typeof(GameObject)) return "GameObject";
            return type.Name;
        }

        public static T[] LoadAll<T>(string path) where T : Object => LoadAll(path, typeof(T)).Cast<T>().ToArray();

        // One asset per file in the folder (and below), sorted by file name.
        public static Object[] LoadAll(string path, Type type)
        {
            path = Normalize(path);
            string dir = FindDirectory(path);
            if (dir == null)
            {
                Object single = FindFile(path) != null ? Load(path, type) : null;
                return single != null && type.IsInstanceOfType(single) ? new[] { single } : new Object[0];
            }
            var result = new List<Object>();
            foreach (string file in Directory.GetFiles(dir, "*", SearchOption.AllDirectories).OrderBy(f => Path.GetFileName(f), StringComparer.Ordinal))
            {
                if (file.EndsWith(".meta")) continue;
                string rel = Path.GetRelativePath(Root, file).Replace('\\', '/');
                string assetPath = rel.Substring(0, rel.Length - Path.GetExtension(rel).Length);
                Object o = Load(assetPath, type);
                if (o != null && type.IsInstanceOfType(o) && !result.Contains(o)) result.Add(o);
            }
            return result.ToArray();
        }

        private static string Normalize(string path) => (path ?? "").Replace('\\', '/').Trim('/');

        private static Object LoadUncached(string path, Type type)
        {
            string name = path.Contains('/') ? path.Substring(path.LastIndexOf('/') + 1) : path;
            string file = FindFile(path);
            if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                // A ScriptableObject is read here only from a .json file, whereas Unity loads the
                // asset it built from a .asset file.
                if (type.IsAbstract || file == null || !file.EndsWith(".json", StringComparison.OrdinalIgnoreCase)) return null;
                string json = File.ReadAllText(file);
                // "m_Script" names the asset's own class, as the engine's asset file does.
                Type own = AssetClass(json);
                ScriptableObject so = ScriptableObject.CreateInstance(own != null && type.IsAssignableFrom(own) ? own : type);
                JsonUtility.FromJsonOverwrite(json, so);
                so.name = name;
                return so;
            }
            if (typeof(Component).IsAssignableFrom(type) || type == typeof(GameObject))
            {
                Object asset = Engine.MakeAsset?.Invoke(path, type);
                if (asset is GameObject go && type != typeof(GameObject)) return go.GetComponent(type);
                if (asset is Component c && type == typeof(GameObject)) return c.gameObject;
                return asset;
            }
            if (type == typeof(TextAsset))
            {
                if (file == null || !textExtensions.Contains(Path.GetExtension(file).ToLowerInvariant())) return null;
                return new TextAsset(File.ReadAllText(file, Encoding.UTF8)) { name = name };
            }
            // Sprites and audio clips are made even when no file exists at the path, unlike Unity,
            // which returns null for a missing asset.
            if (type == typeof(Sprite) || type == typeof(AudioClip))
            {
                var placeholder = (Object)Activator.CreateInstance(type);
                placeholder.name = name;
                return placeholder;
            }
            // Any other type, Object itself included, gives null here, unlike Unity, where
            // Resources.Load(path) returns whatever asset lies at the path.
            return null;
        }

        private static Type AssetClass(string json)
        {
            string name = (string)(Newtonsoft.Json.Linq.JObject.Parse(json)["m_Script"] as Newtonsoft.Json.Linq.JValue);
            if (string.IsNullOrEmpty(name)) return null;
            return AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name)).FirstOrDefault(t => t != null);
        }

        private static string FindDirectory(string path)
        {
            string dir = Root;
            if (path.Length == 0) return Directory.Exists(dir) ? dir : null;
            foreach (string part in path.Split('/'))
            {
                if (!Directory.Exists(dir)) return null;
                dir = Directory.GetDirectories(dir).FirstOrDefault(d => string.Equals(Path.GetFileName(d), part, StringComparison.OrdinalIgnoreCase));
                if (dir == null) return null;
            }
            return dir;
        }

        // The file at a Resources path (given without extension), matched without regard to case.
        private static string FindFile(string path)
        {
            int slash = path.LastIndexOf('/');
            string dir = slash < 0 ? Root : FindDirectory(path.Substring(0, slash));
            string name = slash < 0 ? path : path.Substring(slash + 1);
            if (dir == null || !Directory.Exists(dir)) return null;
            return Directory.GetFiles(dir)
                .Where(f => !f.EndsWith(".meta") && string.Equals(Path.GetFileNameWithoutExtension(f), name, StringComparison.OrdinalIgnoreCase))
                .OrderBy(f => f, StringComparer.Ordinal)
                .FirstOrDefault();
        }
    }
}
