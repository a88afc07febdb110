// Stand-in for Unity's UnityEngine.PlayerPrefs, kept in a JSON file at PlayerPrefs.FilePath (null: memory only).
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        private static string filePath;
        private static bool loaded;

        // Where Save() writes and from where the values are loaded when it is set (host setting; null keeps them in memory only).
        public static string FilePath
        {
            get { return filePath; }
            set
            {
                // Setting it drops values not yet saved and reloads from the new file, if it
                // exists.
                filePath = value;
                loaded = false;
                Load();
            }
        }

        public static void SetInt(string key, int value)
        {
            Load();
            values[key] = value;
        }

        public static int GetInt(string key)
        {
            return GetInt(key, 0);
        }

        public static int GetInt(string key, int defaultValue)
        {
            Load();
            object v;
            return values.TryGetValue(key, out v) && v is int i ? i : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Load();
            values[key] = value ?? "";
        }

        public static string GetString(string key)
        {
            return GetString(key, "");
        }

        public static string GetString(string key, string defaultValue)
        {
            Load();
            object v;
            return values.TryGetValue(key, out v) && v is string s ? s : defaultValue;
        }

        public static bool HasKey(string key)
        {
            Load();
            return values.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            Load();
            values.Remove(key);
        }

        // Writes the values to FilePath as {"key": {"int"|"float"|"string": value}, ...}.
        public static void Save()
        {
            // Only calls to Save write the file; Unity also writes PlayerPrefs when the
            // application quits.
            Load();
            if (filePath == null)
            {
                return;
            }
            Dictionary<string, Dictionary<string, object>> file = new Dictionary<string, Dictionary<string, object>>();
            foreach (KeyValuePair<string, object> pair in values)
            {
                string kind = pair.Value is int ? "int" : pair.Value is float ? "float" : "string";
                file[pair.Key] = new Dictionary<string, object> { { kind, pair.Value } };
            }
            string dir = Path.GetDirectoryName(Path.GetFullPath(filePath));
            Directory.CreateDirectory(dir);
            File.WriteAllText(filePath, JsonSerializer.Serialize(file, new JsonSerializerOptions { WriteIndented = true }));
        }

        private static void Load()
        {
            if (loaded)
            {
                return;
            }
            loaded = true;
            values.Clear();
            if (filePath == null || !File.Exists(filePath))
            {
                return;
            }
            using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(filePath)))
            {
                foreach (JsonProperty entry in doc.RootElement.EnumerateObject())
                {
                    foreach (JsonProperty typed in entry.Value.EnumerateObject())
                    {
                        if (typed.Name == "int")
                        {
                            values[entry.Name] = typed.Value.GetInt32();
                        }
                        else if (typed.Name == "float")
                        {
                            values[entry.Name] = typed.Value.GetSingle();
                        }
                        else
                        {
                            values[entry.Name] = typed.Value.GetString();
                        }
                    }
                }
            }
        }

        // StandIn.Reset: memory cleared, no file.
        internal static void Reset()
        {
            filePath = null;
            values.Clear();
            loaded = true;
        }
    }
}
