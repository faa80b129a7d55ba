// Stand-in for Unity's engine (UnityEngine): PlayerPrefs — kept in <persistentDataPath>/PlayerPrefs.json, written on every change.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static Dictionary<string, object> s_Values;

        internal static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        private static Dictionary<string, object> Values
        {
            get
            {
                if (s_Values == null) Load();
                return s_Values;
            }
        }

        internal static void Load()
        {
            s_Values = new Dictionary<string, object>();
            try
            {
                if (!File.Exists(FilePath)) return;
                JObject root = JObject.Parse(File.ReadAllText(FilePath));
                if (root["ints"] is JObject ints) foreach (var p in ints) s_Values[p.Key] = p.Value.Value<int>();
                if (root["floats"] is JObject floats) foreach (var p in floats) s_Values[p.Key] = p.Value.Value<float>();
                if (root["strings"] is JObject strings) foreach (var p in strings) s_Values[p.Key] = p.Value.Value<string>();
            }
            catch (Exception e)
            {
                Debug.LogWarning("PlayerPrefs: could not read " + FilePath + ": " + e.Message);
            }
        }

        public static void Save()
        {
            JObject ints = new JObject(), floats = new JObject(), strings = new JObject();
            foreach (KeyValuePair<string, object> kv in Values)
            {
                switch (kv.Value)
                {
                    case int i: ints[kv.Key] = i; break;
                    case float f: floats[kv.Key] = f; break;
                    case string s: strings[kv.Key] = s; break;
                }
            }
            JObject root = new JObject { ["ints"] = ints, ["floats"] = floats, ["strings"] = strings };
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
                File.WriteAllText(FilePath, root.ToString());
            }
            catch (Exception e)
            {
                Debug.LogWarning("PlayerPrefs: could not write " + FilePath + ": " + e.Message);
            }
        }

        /// <summary>
        /// Each SetInt or SetString writes the whole file at once, whereas Unity keeps changes in
        /// memory until Save is called or the application quits.
        /// </summary>
        public static void SetInt(string key, int value) { Values[key] = value; Save(); }
        public static void SetString(string key, string value) { Values[key] = value ?? string.Empty; Save(); }

        public static int GetInt(string key, int defaultValue) => Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static string GetString(string key, string defaultValue) => Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }
    }
}
