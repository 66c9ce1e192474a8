// Stand-in for Unity's PlayerPrefs (engine; not rebuilt): int/float/string values kept in
// <Application.persistentDataPath>/PlayerPrefs.json, written through on every change, reloaded when the path changes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Preferences live in a dictionary that is loaded lazily from PlayerPrefs.json under
    /// Application.persistentDataPath and reloaded whenever that path changes. Each SetInt,
    /// SetFloat or SetString rewrites the whole file, unlike Unity, which writes on Save or on
    /// quit. Every entry keeps a type tag, so a getter returns the stored value only when it has
    /// the requested type and otherwise returns the default.
    /// </summary>
    public class PlayerPrefsException : Exception { public PlayerPrefsException(string error) : base(error) { } }

    public static class PlayerPrefs
    {
        const string FileName = "PlayerPrefs.json";
        static Dictionary<string, object> s_values;
        static string s_path;

        static Dictionary<string, object> Values
        {
            get
            {
                string path = Path.Combine(Application.persistentDataPath, FileName);
                if (s_values != null && s_path == path) return s_values;
                s_path = path;
                s_values = new Dictionary<string, object>();
                if (File.Exists(path))
                {
                    try
                    {
                        using var doc = JsonDocument.Parse(File.ReadAllText(path));
                        foreach (var p in doc.RootElement.EnumerateObject())
                        {
                            string type = p.Value.GetProperty("type").GetString();
                            var v = p.Value.GetProperty("value");
                            s_values[p.Name] = type == "int" ? v.GetInt32() : type == "float" ? (object)v.GetSingle() : v.GetString();
                        }
                    }
                    catch (Exception e) { Debug.LogWarning("PlayerPrefs: could not read " + path + ": " + e.Message); }
                }
                return s_values;
            }
        }
        static void Set(string key, object value) { Values[key] = value; Save(); }

        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value ?? "");
        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) => Values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key) => GetFloat(key, 0f);
        public static float GetFloat(string key, float defaultValue) => Values.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue) => Values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static void Save()
        {
            var values = Values;
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(s_path));
                using var stream = new MemoryStream();
                using (var w = new Utf8JsonWriter(stream, new JsonWriterOptions { Indented = true }))
                {
                    w.WriteStartObject();
                    foreach (var kv in values)
                    {
                        w.WriteStartObject(kv.Key);
                        switch (kv.Value)
                        {
                            case int i: w.WriteString("type", "int"); w.WriteNumber("value", i); break;
                            case float f: w.WriteString("type", "float"); w.WriteNumber("value", float.IsFinite(f) ? f : 0f); break;
                            default: w.WriteString("type", "string"); w.WriteString("value", (string)kv.Value); break;
                        }
                        w.WriteEndObject();
                    }
                    w.WriteEndObject();
                }
                File.WriteAllBytes(s_path, stream.ToArray());
            }
            catch (IOException e) { Debug.LogError("PlayerPrefs: could not write " + s_path + ": " + e.Message); }
        }
        internal static void Reset() { s_values = null; s_path = null; }
    }
}
