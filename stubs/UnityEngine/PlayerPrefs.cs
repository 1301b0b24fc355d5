// Stand-in for the Unity engine's PlayerPrefs: the saved values live in one JSON file, so a later
// start sees what an earlier one saved. Not the engine: only what the game's scripts call.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        class Store
        {
            public Dictionary<string, int> ints = new Dictionary<string, int>();
            public Dictionary<string, float> floats = new Dictionary<string, float>();
            public Dictionary<string, string> strings = new Dictionary<string, string>();
        }

        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
        static string file = "playerprefs.json";
        static Store store;

        // Where the values are saved: playerprefs.json in the working folder unless the start or a
        // test names another file.
        public static string FilePath
        {
            get => file;
            set
            {
                file = value;
                store = null;
            }
        }

        static Store Data => store ??= File.Exists(file) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(file), options) : new Store();

        public static int GetInt(string key) => Data.ints.GetValueOrDefault(key);
        public static float GetFloat(string key) => Data.floats.GetValueOrDefault(key);
        public static string GetString(string key) => Data.strings.GetValueOrDefault(key, "");
        public static bool HasKey(string key) => Data.ints.ContainsKey(key) || Data.floats.ContainsKey(key) || Data.strings.ContainsKey(key);

        public static void SetInt(string key, int value)
        {
            Data.ints[key] = value;
            Save();
        }

        public static void SetFloat(string key, float value)
        {
            Data.floats[key] = value;
            Save();
        }

        public static void SetString(string key, string value)
        {
            Data.strings[key] = value;
            Save();
        }

        static void Save() => File.WriteAllText(file, JsonSerializer.Serialize(Data, options));
    }
}
