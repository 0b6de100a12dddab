// Stand-in for the Unity engine: PlayerPrefs (in memory; PlayerPrefs.json under persistentDataPath).
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        sealed class Store
        {
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }

        static Store store;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        static Store Data
        {
            get
            {
                if (store == null)
                    store = File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) : new Store();
                return store;
            }
        }

        // A new launch reads the file again.
        internal static void Drop() { store = null; }

        public static string GetString(string key, string defaultValue = "") { return Data.strings.TryGetValue(key, out string v) ? v : defaultValue; }

        public static void SetString(string key, string value) { Data.strings[key] = value; }

        public static void DeleteAll() { store = new Store(); }

        /// <summary>
        /// Only this call writes the file, while Unity also saves prefs when the application quits.
        /// </summary>
        public static void Save()
        {
            if (store == null) return;
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.WriteAllText(FilePath, JsonSerializer.Serialize(store));
        }
    }
}
