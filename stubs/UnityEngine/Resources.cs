// Stand-in for Unity: a plain replacement of Resources (not Unity's code). A path names either a
// prefab the host registered (EngineHost.RegisterPrefab) or a file under the output's Resources
// folder, read as a TextAsset and found by its name without extension; anything else is null.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        public static Object Load(string path, Type systemTypeInstance)
        {
            GameObject prefab;
            if (prefabs.TryGetValue(path, out prefab))
            {
                if (systemTypeInstance.IsAssignableFrom(typeof(GameObject))) return prefab;
                if (typeof(Component).IsAssignableFrom(systemTypeInstance)) return prefab.GetComponent(systemTypeInstance);
                return null;
            }
            if (!systemTypeInstance.IsAssignableFrom(typeof(TextAsset))) return null;
            string full = Path.Combine(AppContext.BaseDirectory, "Resources", path.Replace('/', Path.DirectorySeparatorChar));
            string dir = Path.GetDirectoryName(full), name = Path.GetFileName(full);
            if (!Directory.Exists(dir)) return null;
            foreach (string file in Directory.GetFiles(dir))
            {
                if (Path.GetFileNameWithoutExtension(file) != name) continue;
                byte[] bytes = File.ReadAllBytes(file);
                return new TextAsset(bytes) { name = name };
            }
            return null;
        }

        // The components T of every prefab registered under "folder/...".
        public static T[] LoadAll<T>(string path) where T : Object
        {
            string prefix = path.TrimEnd('/') + "/";
            List<T> found = new List<T>();
            foreach (KeyValuePair<string, GameObject> pair in prefabs)
            {
                if (!pair.Key.StartsWith(prefix, StringComparison.Ordinal)) continue;
                T item = pair.Value as T ?? (typeof(Component).IsAssignableFrom(typeof(T)) ? pair.Value.GetComponent(typeof(T)) as T : null);
                if (item != null) found.Add(item);
            }
            return found.ToArray();
        }
    }
}

namespace UnityEngine
{
    // A file under the Resources folder: its bytes, and its text read as UTF-8 (a byte order mark dropped).
    public class TextAsset : Object
    {
        readonly byte[] data;

        internal TextAsset(byte[] data)
        {
            this.data = data;
        }

        public string text
        {
            get
            {
                using (StreamReader reader = new StreamReader(new MemoryStream(data), System.Text.Encoding.UTF8, true)) return reader.ReadToEnd();
            }
        }
        public byte[] bytes { get { return data; } }
    }
}
