// Stand-in for the Unity engine: PlayerPrefs kept in one flat JSON object (key -> int, float or string)
// in the file the host names, so progress outlives a run.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static Dictionary<string, object> _values = new Dictionary<string, object>();
        private static string _filePath;

        // Setting it loads that file (a missing file is empty); null keeps the values in memory only.
        public static string FilePath
        {
            get => _filePath;
            set
            {
                _filePath = value;
                _values = new Dictionary<string, object>();
                if (value != null && File.Exists(value))
                {
                    foreach (var property in JObject.Parse(File.ReadAllText(value)).Properties())
                    {
                        var token = property.Value;
                        _values[property.Name] = token.Type == JTokenType.Integer ? (int)token
                            : token.Type == JTokenType.Float ? (float)token : (object)token.ToString();
                    }
                }
            }
        }

        // A copy of every key and value, for the host's listing.
        public static Dictionary<string, object> GetAll() => new Dictionary<string, object>(_values);

        public static int GetInt(string key, int defaultValue = 0) => _values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static string GetString(string key, string defaultValue = "") => _values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static void SetInt(string key, int value) => _values[key] = value;
        public static void SetString(string key, string value) => _values[key] = value;
        public static void DeleteAll() => _values.Clear();

        public static void Save()
        {
            if (_filePath != null)
            {
                var directory = Path.GetDirectoryName(Path.GetFullPath(_filePath));
                Directory.CreateDirectory(directory);
                File.WriteAllText(_filePath, JsonConvert.SerializeObject(_values, Formatting.Indented));
            }
        }
    }
}
