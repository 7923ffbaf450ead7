// Stand-in for UnityEngine.PlayerPrefs: ints, floats and strings kept in PlayerPrefs.txt in the
// working directory, written on each change. A value read as another type than it was written
// gives the default, as in Unity.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private const string FileName = "PlayerPrefs.txt";
        private static Dictionary<string, object> _values;

        private static Dictionary<string, object> Values => _values ??= Load();

        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;

        public static float GetFloat(string key, float defaultValue = 0) => Values.TryGetValue(key, out var v) && v is float f ? f : defaultValue;

        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;

        public static void SetInt(string key, int value) => Set(key, value);

        public static void SetFloat(string key, float value) => Set(key, value);

        public static void SetString(string key, string value) => Set(key, value);

        public static bool HasKey(string key) => Values.ContainsKey(key);

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }

        /// <summary>
        /// Forgets what is in memory, so the next read comes from the file.
        /// </summary>
        internal static void Reload()
        {
            _values = null;
        }

        private static void Set(string key, object value)
        {
            Values[key] = value;
            Save();
        }

        private static void Save()
        {
            // Unity keeps prefs in platform storage such as the registry and writes them on quit
            // or on PlayerPrefs.Save, which this stub does not offer.
            File.WriteAllLines(FileName, Values.Select(pair => pair.Key + "\t" + pair.Value switch
            {
                int i => "int\t" + i.ToString(CultureInfo.InvariantCulture),
                float f => "float\t" + f.ToString("R", CultureInfo.InvariantCulture),
                _ => "string\t" + pair.Value
            }));
        }

        private static Dictionary<string, object> Load()
        {
            var values = new Dictionary<string, object>();
            if (!File.Exists(FileName)) return values;
            foreach (var parts in File.ReadAllLines(FileName).Select(line => line.Split('\t', 3)).Where(p => p.Length == 3))
            {
                values[parts[0]] = parts[1] switch
                {
                    "int" => int.Parse(parts[2], CultureInfo.InvariantCulture),
                    "float" => float.Parse(parts[2], CultureInfo.InvariantCulture),
                    _ => (object) parts[2]
                };
            }

            return values;
        }
    }
}
