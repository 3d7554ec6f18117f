// Stand-in for UnityEngine (Unity is not here): player preferences, kept in a file under Application.persistentDataPath.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static string file;
        static Dictionary<string, string> values;

        static Dictionary<string, string> Values
        {
            get
            {
                string path = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
                if (path != file)
                {
                    file = path;
                    values = File.Exists(path) ? Read(path) : new Dictionary<string, string>();
                }
                return values;
            }
        }

        static Dictionary<string, string> Read(string path)
        {
            try
            {
                return JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(path)) ?? new Dictionary<string, string>();
            }
            catch (JsonException)
            {
                return new Dictionary<string, string>();
            }
        }

        public static string GetString(string key, string defaultValue) => Values.TryGetValue(key, out string value) ? value : defaultValue;

        /// <summary>
        /// Each SetString rewrites the whole file at once, while Unity keeps changes in memory
        /// until PlayerPrefs.Save is called or the application quits.
        /// </summary>
        public static void SetString(string key, string value)
        {
            Values[key] = value;
            Save();
        }

        public static bool HasKey(string key) => Values.ContainsKey(key);

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }

        public static void Save()
        {
            string json = JsonConvert.SerializeObject(Values);
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file + ".tmp", json);
            File.Move(file + ".tmp", file, true);
        }
    }
}
