// Stand-in for UnityEngine.PlayerPrefs: values kept in the file prefs.txt in
// Application.persistentDataPath, read on first use and written by Save (and on quit).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// Lacks DeleteKey and DeleteAll, which Unity's PlayerPrefs has, so a key once set stays in
    /// memory and in prefs.txt.
    /// </summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "prefs.txt"); } }

        static Dictionary<string, object> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, object>();
                if (!File.Exists(FilePath)) return values;
                foreach (string line in File.ReadAllLines(FilePath))
                {
                    string[] parts = line.Split('\t');
                    if (parts.Length != 3) continue;
                    string key = Encoding.UTF8.GetString(Convert.FromBase64String(parts[1]));
                    if (parts[0] == "i") values[key] = int.Parse(parts[2], CultureInfo.InvariantCulture);
                    else if (parts[0] == "f") values[key] = float.Parse(parts[2], CultureInfo.InvariantCulture);
                    else values[key] = Encoding.UTF8.GetString(Convert.FromBase64String(parts[2]));
                }
                return values;
            }
        }

        public static int GetInt(string key, int defaultValue = 0) { return Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }

        public static float GetFloat(string key, float defaultValue = 0f) { return Values.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }

        public static string GetString(string key, string defaultValue = "") { return Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }

        public static void SetInt(string key, int value) { Values[key] = value; }

        public static void SetFloat(string key, float value) { Values[key] = value; }

        public static void SetString(string key, string value) { Values[key] = value ?? ""; }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }

        public static void Save()
        {
            if (values == null) return;
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, object> kv in values)
            {
                string key = Convert.ToBase64String(Encoding.UTF8.GetBytes(kv.Key));
                if (kv.Value is int i) lines.Add("i\t" + key + "\t" + i.ToString(CultureInfo.InvariantCulture));
                else if (kv.Value is float f) lines.Add("f\t" + key + "\t" + f.ToString("R", CultureInfo.InvariantCulture));
                else lines.Add("s\t" + key + "\t" + Convert.ToBase64String(Encoding.UTF8.GetBytes((string)kv.Value)));
            }
            File.WriteAllLines(FilePath, lines);
        }

        /// <summary>
        /// Forgets what is in memory, so the next read comes from the file again.
        /// </summary>
        internal static void Reload() { values = null; }
    }
}
