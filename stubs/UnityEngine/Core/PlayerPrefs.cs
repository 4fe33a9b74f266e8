// Stand-in for Unity's UnityEngine.PlayerPrefs (headless engine): kept in prefs.json in Application.persistentDataPath,
// with clock.txt beside it: the simulated seconds the runs on that folder have used (Time.earlierRuns on the next start).
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "prefs.json"); } }
        static string ClockPath { get { return Path.Combine(Application.persistentDataPath, "clock.txt"); } }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { object v; return values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
        public static float GetFloat(string key, float defaultValue) { object v; return values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue; }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { object v; return values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }

        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value ?? ""); }

        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static void DeleteAll() { values.Clear(); Save(); }

        static void Set(string key, object value) { values[key] = value; Save(); }

        /// <summary>Writes every key to prefs.json (also done on every change and at quit), and the simulated seconds used so far to clock.txt.</summary>
        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(values, Formatting.Indented));
            File.WriteAllText(ClockPath, (Time.earlierRuns + Time.unscaledTime).ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>Reads prefs.json and clock.txt from Application.persistentDataPath (none: empty, no seconds).</summary>
        internal static void Load()
        {
            values.Clear();
            Time.earlierRuns = File.Exists(ClockPath) ? double.Parse(File.ReadAllText(ClockPath), CultureInfo.InvariantCulture) : 0;
            if (!File.Exists(FilePath)) return;
            foreach (KeyValuePair<string, JToken> p in JObject.Parse(File.ReadAllText(FilePath)))
            {
                if (p.Value.Type == JTokenType.Integer) values[p.Key] = (int)p.Value;
                else if (p.Value.Type == JTokenType.Float) values[p.Key] = (float)p.Value;
                else values[p.Key] = (string)p.Value;
            }
        }
    }
}
