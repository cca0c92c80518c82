// Stand-in for UnityEngine.PlayerPrefs (Unity engine, not rebuilt): int/float/string values in playerprefs.json under persistentDataPath.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    /// <summary>
    /// All keys live in one JSON file under persistentDataPath, read on first use and written back
    /// by Flush, unlike Unity, which keeps them in a per-platform store such as the Windows
    /// registry or a macOS plist. GetFloat, SetFloat, DeleteKey and DeleteAll are internal here,
    /// where Unity makes them public.
    /// </summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, object> s_values;
        private static string s_path;
        private static bool s_dirty;

        private static Dictionary<string, object> Values
        {
            get
            {
                if (s_values == null)
                {
                    s_path = Path.Combine(Application.persistentDataPath, "playerprefs.json");
                    s_values = new Dictionary<string, object>();
                    if (File.Exists(s_path))
                    {
                        foreach (KeyValuePair<string, JToken> entry in JObject.Parse(File.ReadAllText(s_path)))
                        {
                            JToken v = entry.Value;
                            s_values[entry.Key] = v.Type == JTokenType.Integer ? (object)v.Value<int>()
                                : v.Type == JTokenType.Float ? (object)v.Value<float>() : v.Value<string>();
                        }
                    }
                }
                return s_values;
            }
        }

        public static bool HasKey(string k)
        {
            return Values.ContainsKey(k);
        }

        public static int GetInt(string k)
        {
            return GetInt(k, 0);
        }

        public static int GetInt(string k, int d)
        {
            return Values.TryGetValue(k, out object v) && v is int i ? i : d;
        }

        internal static float GetFloat(string k, float d)
        {
            return Values.TryGetValue(k, out object v) && v is float f ? f : d;
        }

        public static string GetString(string k, string d)
        {
            return Values.TryGetValue(k, out object v) && v is string s ? s : d;
        }

        public static void SetInt(string k, int v)
        {
            Set(k, v);
        }

        internal static void SetFloat(string k, float v)
        {
            Set(k, v);
        }

        public static void SetString(string k, string v)
        {
            Set(k, v ?? "");
        }

        internal static void DeleteKey(string k)
        {
            s_dirty |= Values.Remove(k);
        }

        internal static void DeleteAll()
        {
            Values.Clear();
            s_dirty = true;
        }

        public static void Save()
        {
            s_dirty = true;
            Flush();
        }

        private static void Set(string k, object v)
        {
            Values[k] = v;
            s_dirty = true;
        }

        // Writes the file when something changed (end of every frame, Save, quit).
        internal static void Flush()
        {
            if (!s_dirty || s_values == null)
            {
                return;
            }
            s_dirty = false;
            Directory.CreateDirectory(Path.GetDirectoryName(s_path));
            File.WriteAllText(s_path, JsonConvert.SerializeObject(s_values, Formatting.Indented));
        }

        // Forgets the values read; the next use reads the file again (from the then persistentDataPath).
        internal static void Reset()
        {
            s_values = null;
            s_dirty = false;
        }
    }
}
