// Stand-in for the Unity engine (UnityEngine): PlayerPrefs, kept in memory and written as JSON to FilePath on Save; plain, only what the game's scripts call.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        /// <summary>Where Save writes and Load reads (set by the host); null: nothing is written.</summary>
        public static string FilePath;

        public static int GetInt(string key, int defaultValue = 0)
        {
            return values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            values[key] = value;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            values[key] = value;
        }

        public static bool HasKey(string key)
        {
            return values.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            values.Remove(key);
        }

        public static void Save()
        {
            if (FilePath != null)
            {
                File.WriteAllText(FilePath, JsonConvert.SerializeObject(values, Formatting.Indented));
            }
        }

        /// <summary>Replaces the values in memory with those saved at FilePath, when the file exists.</summary>
        public static void Load()
        {
            if (FilePath is null || !File.Exists(FilePath))
            {
                return;
            }
            values.Clear();
            var settings = new JsonSerializerSettings { DateParseHandling = DateParseHandling.None };
            var saved = JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(FilePath), settings);
            foreach (var pair in saved)
            {
                values[pair.Key] = pair.Value is long l ? (int)l : pair.Value;
            }
        }

        internal static void Clear()
        {
            values.Clear();
        }
    }
}
