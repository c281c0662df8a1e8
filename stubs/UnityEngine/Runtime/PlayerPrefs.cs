// Stand-in for Unity (UnityEngine.PlayerPrefs): values kept in <persistentDataPath>/PlayerPrefs.json, written on every change; see README.md.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        // One entry per key: its type ("int", "float" or "string", kept apart as Unity does) and its value as text.
        private sealed class Entry
        {
            public string type { get; set; }
            public string value { get; set; }
        }

        private static readonly object Gate = new object();
        private static Dictionary<string, Entry> _values;
        private static string _loadedFrom;

        private static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        private static Dictionary<string, Entry> Values
        {
            get
            {
                string path = FilePath;
                if (_values == null || _loadedFrom != path)
                {
                    _loadedFrom = path;
                    _values = new Dictionary<string, Entry>();
                    if (File.Exists(path))
                    {
                        try
                        {
                            _values = JsonSerializer.Deserialize<Dictionary<string, Entry>>(File.ReadAllText(path)) ?? _values;
                        }
                        catch (JsonException e)
                        {
                            Debug.LogWarning($"PlayerPrefs: could not read {path}: {e.Message}");
                        }
                    }
                }
                return _values;
            }
        }

        private static void Set(string key, string type, string value)
        {
            lock (Gate)
            {
                Values[key] = new Entry { type = type, value = value };
                // Every set writes the whole JSON file straight away, while Unity writes
                // preferences to disk only on PlayerPrefs.Save or when the application quits.
                Write();
            }
        }

        private static void Write()
        {
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Values, new JsonSerializerOptions { WriteIndented = true }));
        }

        private static string Get(string key, string type)
        {
            lock (Gate)
            {
                return Values.TryGetValue(key, out var entry) && entry.type == type ? entry.value : null;
            }
        }

        public static void SetInt(string key, int value) => Set(key, "int", value.ToString(CultureInfo.InvariantCulture));

        public static void SetFloat(string key, float value) => Set(key, "float", value.ToString("R", CultureInfo.InvariantCulture));

        public static void SetString(string key, string value) => Set(key, "string", value ?? "");

        public static int GetInt(string key, int defaultValue = 0) =>
            int.TryParse(Get(key, "int"), NumberStyles.Integer, CultureInfo.InvariantCulture, out var v) ? v : defaultValue;

        public static float GetFloat(string key, float defaultValue = 0f) =>
            float.TryParse(Get(key, "float"), NumberStyles.Float, CultureInfo.InvariantCulture, out var v) ? v : defaultValue;

        public static string GetString(string key, string defaultValue = "") => Get(key, "string") ?? defaultValue;

        public static bool HasKey(string key)
        {
            lock (Gate)
            {
                return Values.ContainsKey(key);
            }
        }

        public static void Save()
        {
            lock (Gate)
            {
                Write();
            }
        }
    }
}
