// Stand-in for the Unity engine (UnityEngine): PlayerPrefs, kept in a JSON file beside the assemblies
// (FilePath), written on every change, so that a second start resumes the saved game.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        class Store
        {
            public Dictionary<string, int> Ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, string> Strings { get; set; } = new Dictionary<string, string>();
        }

        static string filePath = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.json");
        static Store store;

        public static string FilePath
        {
            get { return filePath; }
            set { filePath = value; store = null; }
        }

        static Store Data
        {
            get
            {
                if (store == null)
                {
                    store = File.Exists(filePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(filePath)) : new Store();
                }
                return store;
            }
        }

        static void Save() { File.WriteAllText(filePath, JsonSerializer.Serialize(Data)); }

        public static bool HasKey(string key) { return Data.Ints.ContainsKey(key) || Data.Strings.ContainsKey(key); }
        public static int GetInt(string key) { return Data.Ints.TryGetValue(key, out int v) ? v : 0; }
        public static string GetString(string key) { return Data.Strings.TryGetValue(key, out string v) ? v : ""; }

        public static void SetInt(string key, int value)
        {
            Data.Strings.Remove(key);
            Data.Ints[key] = value;
            Save();
        }

        public static void SetString(string key, string value)
        {
            Data.Ints.Remove(key);
            Data.Strings[key] = value;
            Save();
        }

        public static void DeleteKey(string key)
        {
            Data.Ints.Remove(key);
            Data.Strings.Remove(key);
            Save();
        }
    }
}
