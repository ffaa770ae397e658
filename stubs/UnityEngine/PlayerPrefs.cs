// Stand-in for Unity: a plain replacement of PlayerPrefs (not Unity's code). The values live in
// memory and, once the host has chosen a file (EngineHost.SetPlayerPrefsFile), are written to it on
// every change, one "type<TAB>key<TAB>value" line each.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        static string file;

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { object v; return values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue) { object v; return values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue; }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { object v; return values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }

        /// <summary>
        /// Unity keeps changes until Save or quit; here each set or delete rewrites the whole file
        /// at once, once the host has chosen one.
        /// </summary>
        public static void SetInt(string key, int value) { values[key] = value; Write(); }
        public static void SetFloat(string key, float value) { values[key] = value; Write(); }
        public static void SetString(string key, string value) { values[key] = value; Write(); }

        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static void DeleteKey(string key) { values.Remove(key); Write(); }
        public static void DeleteAll() { values.Clear(); Write(); }
        public static void Save() { Write(); }

        internal static void UseFile(string path)
        {
            values.Clear();
            file = path;
            if (path == null || !File.Exists(path)) return;
            foreach (string line in File.ReadAllLines(path, Encoding.UTF8))
            {
                string[] parts = line.Split('\t');
                if (parts.Length != 3) continue;
                string key = Unescape(parts[1]), value = Unescape(parts[2]);
                if (parts[0] == "i") values[key] = int.Parse(value, CultureInfo.InvariantCulture);
                else if (parts[0] == "f") values[key] = float.Parse(value, CultureInfo.InvariantCulture);
                else values[key] = value;
            }
        }

        static void Write()
        {
            if (file == null) return;
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<string, object> pair in values)
            {
                string type = pair.Value is int ? "i" : pair.Value is float ? "f" : "s";
                string value = pair.Value is float ? ((float)pair.Value).ToString("R", CultureInfo.InvariantCulture) : System.Convert.ToString(pair.Value, CultureInfo.InvariantCulture);
                sb.Append(type).Append('\t').Append(Escape(pair.Key)).Append('\t').Append(Escape(value)).Append('\n');
            }
            File.WriteAllText(file, sb.ToString(), new UTF8Encoding(false));
        }

        static string Escape(string s)
        {
            return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        }

        static string Unescape(string s)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
                char c = s[++i];
                sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
            }
            return sb.ToString();
        }
    }
}
