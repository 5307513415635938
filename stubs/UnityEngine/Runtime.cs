// Stand-in for UnityEngine's runtime services: Application, Time (fixed 1/30 s frames), Debug (to
// stdout), PlayerPrefs (a file in the data path), Resources (files under Resources/), SystemInfo,
// Screen, Input (fed by the player), JsonUtility and the serialization attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsEditor, IPhonePlayer, Android }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian,
        Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean,
        Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian,
        Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
    }

    public static class Application
    {
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static int targetFrameRate;
        public static bool isQuitting;

        public static string persistentDataPath
        {
            get
            {
                var path = Path.GetFullPath(Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH") ?? "./data");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static SystemLanguage systemLanguage =>
            Enum.TryParse(Environment.GetEnvironmentVariable("SYSTEM_LANGUAGE") ?? "English", true, out SystemLanguage l) ? l : SystemLanguage.Unknown;

        public static void OpenURL(string url) => Debug.Log("Application.OpenURL: " + url);

        public static void Quit()
        {
            isQuitting = true;
            Debug.Log("Application.Quit");
        }
    }

    public static class Time
    {
        public const float Step = 1f / 30f;
        public static float deltaTime => Step;
        public static float unscaledDeltaTime => Step;
        public static float time { get; private set; }
        internal static void Advance() { time += Step; }
    }

    public static class Debug
    {
        public static TextWriter Output = Console.Out;
        public static void Log(object message) => Output.WriteLine(message);
        public static void LogWarning(object message) => Output.WriteLine("Warning: " + message);
        public static void LogError(object message) => Output.WriteLine("Error: " + message);
    }

    public static class PlayerPrefs
    {
        private static Dictionary<string, string> values;
        private static string File => Path.Combine(Application.persistentDataPath, "playerprefs.json");

        private static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                    values = System.IO.File.Exists(File)
                        ? JsonConvert.DeserializeObject<Dictionary<string, string>>(System.IO.File.ReadAllText(File))
                        : new Dictionary<string, string>();
                return values;
            }
        }

        private static void Set(string key, string value) { Values[key] = value; Save(); }
        public static void Save() => System.IO.File.WriteAllText(File, JsonConvert.SerializeObject(Values));
        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void DeleteKey(string key) { Values.Remove(key); Save(); }
        public static void DeleteAll() { Values.Clear(); Save(); }
        public static void SetInt(string key, int value) => Set(key, value.ToString());
        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out var v) && int.TryParse(v, out var i) ? i : defaultValue;
        public static void SetString(string key, string value) => Set(key, value);
        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out var v) ? v : defaultValue;
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public static class Resources
    {
        public static string Root = Path.Combine(AppContext.BaseDirectory, "Resources");
        private static Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));

        public static Object Load(string path, Type type)
        {
            string key = type.Name + ":" + path;
            if (loaded.TryGetValue(key, out var cached)) return cached;
            Object asset = null;
            if (type == typeof(TextAsset))
            {
                var file = new[] { ".json", ".txt" }.Select(e => Path.Combine(Root, path + e)).FirstOrDefault(System.IO.File.Exists);
                if (file != null) asset = new TextAsset { text = System.IO.File.ReadAllText(file) };
            }
            else if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                var so = (ScriptableObject)Activator.CreateInstance(type, true);
                var file = Path.Combine(Root, path + ".json");
                if (System.IO.File.Exists(file)) JsonConvert.PopulateObject(System.IO.File.ReadAllText(file), so);
                Engine.BuildingAsset = true;
                try { SceneLoader.Restore(so, null, new List<Type>()); }
                finally { Engine.BuildingAsset = false; }
                asset = so;
            }
            else asset = (Object)Activator.CreateInstance(type, true);
            if (asset != null)
            {
                asset.name = asset is TextAsset || asset is ScriptableObject ? Path.GetFileName(path) : path;
                loaded[key] = asset;
            }
            return asset;
        }

        public static void UnloadAsset(Object asset) { }

        public static Object[] FindObjectsOfTypeAll(Type type)
        {
            var found = Engine.Find(type, true).ToList();
            var result = Array.CreateInstance(type, found.Count);
            for (int i = 0; i < found.Count; i++) result.SetValue(found[i], i);
            return (Object[])result;
        }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier => Environment.GetEnvironmentVariable("DEVICE_ID") ?? Environment.MachineName;
    }

    public static class Screen
    {
        public static int width => 1080;
        public static int height => 1920;
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public enum KeyCode { None, Escape }

    public struct Touch
    {
        public int fingerId;
        public TouchPhase phase;
        public Vector2 position;
    }

    public static class Input
    {
        private static List<Touch> touches = new List<Touch>();
        private static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        public static int touchCount => touches.Count;
        public static Touch GetTouch(int index) => touches[index];
        public static Vector3 mousePosition => Vector3.zero;
        public static bool GetMouseButtonDown(int button) => false;
        public static bool GetMouseButtonUp(int button) => false;
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);

        /// <summary>Touches of the next frame, fed by the player.</summary>
        public static void SetTouches(params Touch[] frameTouches) { touches = frameTouches.ToList(); }
        public static void PressKey(KeyCode key) => keysDown.Add(key);

        internal static void EndFrame()
        {
            touches.Clear();
            keysDown.Clear();
        }
    }

    public static class JsonUtility
    {
        private class FieldsOnly : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType) => Engine.SerializedFields(objectType).Cast<MemberInfo>().ToList();

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                var p = base.CreateProperty(member, memberSerialization);
                p.Readable = p.Writable = true;
                return p;
            }
        }

        private static JsonSerializerSettings settings = new JsonSerializerSettings { ContractResolver = new FieldsOnly() };

        public static string ToJson(object obj) => JsonConvert.SerializeObject(obj, settings);
        public static T FromJson<T>(string json) => JsonConvert.DeserializeObject<T>(json, settings);
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
    }
}
