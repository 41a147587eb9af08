// Stand-in for UnityEngine's Debug, PlayerPrefs, JsonUtility, Application, Resources, attributes, PropertyName and ExposedReference (Unity engine).
// Not Unity's code: a small replacement written from the game's calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine("[log] " + message);
        public static void LogWarning(object message) => Console.WriteLine("[warning] " + message);
        public static void LogError(object message) => Console.WriteLine("[error] " + message);
        public static void LogErrorFormat(string format, params object[] args) => LogError(string.Format(format, args));
        internal static void LogException(Exception e) => LogError(e);
    }

    public static class Application
    {
        /// <summary>The folder named by PERSISTENT_DATA_PATH, else a per-user folder; created on first use.</summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "DelAndBarrett");
                Directory.CreateDirectory(path);
                return path;
            }
        }
    }

    /// <summary>Kept in PlayerPrefs.json in the persistent data folder, so values carry over between runs.</summary>
    public static class PlayerPrefs
    {
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        static Dictionary<string, JsonElement> Read() => File.Exists(FilePath)
            ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath))
            : new Dictionary<string, JsonElement>();

        static void Write(string key, object value)
        {
            Dictionary<string, JsonElement> prefs = Read();
            prefs[key] = JsonSerializer.SerializeToElement(value);
            // Each Set writes the file at once. Unity keeps changes in memory until
            // PlayerPrefs.Save is called or the application quits.
            File.WriteAllText(FilePath, JsonSerializer.Serialize(prefs));
        }

        public static bool HasKey(string key) => Read().ContainsKey(key);
        public static int GetInt(string key) => Read().TryGetValue(key, out JsonElement v) && v.ValueKind == JsonValueKind.Number ? v.GetInt32() : 0;
        public static string GetString(string key) => Read().TryGetValue(key, out JsonElement v) && v.ValueKind == JsonValueKind.String ? v.GetString() : "";
        public static void SetInt(string key, int value) => Write(key, value);
        public static void SetString(string key, string value) => Write(key, value);
        /// <summary>Host: forgets every key.</summary>
        public static void DeleteAll() => File.Delete(FilePath);
    }

    /// <summary>Public fields by name, no properties; a field missing from the text keeps its default.</summary>
    public static class JsonUtility
    {
        /// <summary>
        /// System.Text.Json with IncludeFields takes public fields only, so a private field marked
        /// SerializeField is neither written nor read here, unlike Unity's JsonUtility, which
        /// serializes it.
        /// </summary>
        static readonly JsonSerializerOptions options = new JsonSerializerOptions
        {
            IncludeFields = true,
            TypeInfoResolver = new DefaultJsonTypeInfoResolver
            {
                Modifiers =
                {
                    info =>
                    {
                        if (info.Kind != JsonTypeInfoKind.Object) return;
                        for (int i = info.Properties.Count - 1; i >= 0; i--)
                            if (info.Properties[i].AttributeProvider is PropertyInfo) info.Properties.RemoveAt(i);
                    }
                }
            }
        };

        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), options);
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
    }

    public static class Resources
    {
        /// <summary>Nothing is loaded from resources, so there is nothing to unload.</summary>
        public static void UnloadUnusedAssets() { }
    }

    public struct PropertyName
    {
        readonly string id;
        public PropertyName(string name) { id = name; }
        public static implicit operator PropertyName(string name) => new PropertyName(name);
        public override string ToString() => id;
        public override bool Equals(object o) => o is PropertyName p && p.id == id;
        public override int GetHashCode() => id?.GetHashCode() ?? 0;
    }

    public struct ExposedReference<T> where T : Object
    {
        public PropertyName exposedName;
    }

    /// <summary>
    /// The header, min and max arguments of these two attributes are dropped. Unity's
    /// HeaderAttribute and RangeAttribute keep them as public fields.
    /// </summary>
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    public class SerializeField : Attribute { }
    public class ExecuteInEditMode : Attribute { }
    public class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName, menuName;
        public int order;
    }
}
