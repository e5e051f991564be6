// Stands in for Unity's PlayerPrefs: kept in memory, written by Save() to a file in
// Application.persistentDataPath and read back by the next launch.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        public class Store
        {
            public Dictionary<string, int> Ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> Floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> Strings { get; set; } = new Dictionary<string, string>();
        }

        private static Store store;

        private static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); }
        }

        static PlayerPrefs()
        {
            Load();
        }

        internal static void Load()
        {
            store = File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) : new Store();
        }

        /// <summary>
        /// Only this call writes the file, and Program calls it when input ends; Unity also writes
        /// preferences on its own when the application quits.
        /// </summary>
        public static void Save()
        {
            File.WriteAllText(FilePath, JsonSerializer.Serialize(store));
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return store.Ints.TryGetValue(key, out int value) ? value : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            return store.Floats.TryGetValue(key, out float value) ? value : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return store.Strings.TryGetValue(key, out string value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            store.Ints[key] = value;
        }

        public static void SetFloat(string key, float value)
        {
            store.Floats[key] = value;
        }

        public static void SetString(string key, string value)
        {
            store.Strings[key] = value;
        }
    }
}
