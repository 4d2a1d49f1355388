// Stand-in for UnityEngine's PlayerPrefs, written for this project: string values kept in
// playerprefs.json in Application.persistentDataPath, written by Save, read back when first needed.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        const string FileName = "playerprefs.json";
        static SortedDictionary<string, string> values;
        static string loadedFrom;

        static SortedDictionary<string, string> Values
        {
            get
            {
                string dir = Application.persistentDataPath;
                // Unlike Unity, whose prefs are not stored under persistentDataPath, values here
                // belong to that folder. When the folder changes, unsaved edits are dropped and
                // the new folder's file is read.
                if (values == null || loadedFrom != dir)
                {
                    loadedFrom = dir;
                    values = Load(Path.Combine(dir, FileName));
                }
                return values;
            }
        }

        static SortedDictionary<string, string> Load(string file)
        {
            var loaded = new SortedDictionary<string, string>(System.StringComparer.Ordinal);
            if (!File.Exists(file)) return loaded;
            try
            {
                var saved = JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file));
                if (saved != null)
                    foreach (KeyValuePair<string, string> kv in saved) loaded[kv.Key] = kv.Value;
            }
            catch (JsonException e)
            {
                Engine.LogError("PlayerPrefs file " + file + " is unreadable: " + e.Message);
            }
            return loaded;
        }

        public static string GetString(string key) => GetString(key, "");

        public static string GetString(string key, string defaultValue)
        {
            return Values.TryGetValue(key, out string v) ? v : defaultValue;
        }

        public static void SetString(string key, string value) => Values[key] = value ?? "";

        public static void DeleteKey(string key) => Values.Remove(key);

        public static void Save()
        {
            SortedDictionary<string, string> v = Values;
            Directory.CreateDirectory(loadedFrom);
            File.WriteAllText(Path.Combine(loadedFrom, FileName), JsonSerializer.Serialize(v, new JsonSerializerOptions { WriteIndented = true }));
        }

        /// <summary>Drops the in-memory values, so they are read from the file again.</summary>
        internal static void Forget()
        {
            values = null;
            loadedFrom = null;
        }
    }
}
