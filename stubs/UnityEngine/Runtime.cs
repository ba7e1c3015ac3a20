// Stand-in for the Unity engine: Time, Screen, Application, scene loading, PlayerPrefs, Input, Debug,
// Resources, SystemInfo and the inspector attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>Seconds a frame lasts; the host sets it.</summary>
        public static float step = 1f / 30f;
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        /// <summary>
        /// No smoothing is done here: smoothDeltaTime is always equal to deltaTime. Unity averages
        /// it over recent frames.
        /// </summary>
        public static float smoothDeltaTime { get { return deltaTime; } }
        internal static void Advance() { deltaTime = step; time += deltaTime; }
    }

    public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation, Landscape = 3 }
    public sealed class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }

    public static class Screen
    {
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
        public static bool autorotateToLandscapeLeft { get; set; } = true;
        public static bool autorotateToLandscapeRight { get; set; } = true;
        public static bool autorotateToPortrait { get; set; } = true;
        public static bool autorotateToPortraitUpsideDown { get; set; } = true;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }

    public static class Application
    {
        /// <summary>The platform the code sees; setting UNITY_PLATFORM, default WindowsEditor (the host plays the editor's part).</summary>
        public static RuntimePlatform platform = Enum.TryParse(Environment.GetEnvironmentVariable("UNITY_PLATFORM"), out RuntimePlatform p) ? p : RuntimePlatform.WindowsEditor;
        public static int targetFrameRate { get; set; } = -1;
        public static string loadedLevelName { get; internal set; } = "";
        public static readonly List<string> openedUrls = new List<string>();

        public static void LoadLevel(string name) { Engine.RequestScene(name); }
        public static AsyncOperation LoadLevelAsync(string name)
        {
            var op = new AsyncOperation();
            Engine.RequestScene(name);
            Engine.SceneLoaded += Done;
            void Done(string s) { op.isDone = true; Engine.SceneLoaded -= Done; }
            return op;
        }
        public static void OpenURL(string url) { openedUrls.Add(url); Console.WriteLine("[OpenURL] " + url); }
    }

    /// <summary>PlayerPrefs kept in a JSON file in the folder named by UNITY_PREFS_DIR (default ./.prefs).</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, JsonElement> values;
        internal static string Folder { get { return Environment.GetEnvironmentVariable("UNITY_PREFS_DIR") ?? Path.Combine(Directory.GetCurrentDirectory(), ".prefs"); } }
        static string FilePath { get { return Path.Combine(Folder, "playerprefs.json"); } }
        static Dictionary<string, JsonElement> Values
        {
            get
            {
                if (values == null)
                    values = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath)) : new Dictionary<string, JsonElement>();
                return values;
            }
        }
        /// <summary>
        /// Every Set writes the whole file to disk at once. Unity keeps changes in memory until
        /// Save is called or the application quits.
        /// </summary>
        static void Set(string key, object v) { Values[key] = JsonSerializer.SerializeToElement(v); Save(); }
        public static void Save()
        {
            Directory.CreateDirectory(Folder);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
        }
        public static void SetString(string key, string value) { Set(key, value); }
        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue)
        {
            return Values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.String ? e.GetString() : defaultValue;
        }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue)
        {
            return Values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.Number && e.TryGetInt32(out int i) ? i : defaultValue;
        }
        public static float GetFloat(string key, float defaultValue)
        {
            return Values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.Number ? e.GetSingle() : defaultValue;
        }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteAll() { Values.Clear(); Save(); }
    }

    public static class Input
    {
        static readonly HashSet<int> down = new HashSet<int>();
        public static Vector3 mousePosition { get; set; }
        /// <summary>A click at the given screen point: GetMouseButtonDown sees it for the next frame.</summary>
        public static void Click(int button, Vector3 position) { mousePosition = position; down.Add(button); }
        public static bool GetMouseButtonDown(int button) { return down.Contains(button); }
        internal static void EndFrame() { down.Clear(); }
    }

    public interface ILogger { bool logEnabled { get; set; } }

    public static class Debug
    {
        sealed class Logger : ILogger { public bool logEnabled { get; set; } = true; }
        static readonly Logger unityLogger = new Logger();
        public static ILogger logger { get { return unityLogger; } }
        static void Write(string kind, object message)
        {
            if (unityLogger.logEnabled) Console.WriteLine(kind + (message == null ? "Null" : message.ToString()));
        }
        public static void Log(object message) { Write("", message); }
        public static void LogError(object message) { Write("Error: ", message); }
    }

    public static class Resources
    {
        /// <summary>What the host registered under a path; anything else loads as a blank placeholder.</summary>
        public static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();
        public static Object Load(string path) { return Load(path, typeof(GameObject)); }
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
        /// <summary>
        /// For a path not registered, or of a type that does not fit, this gives a blank
        /// placeholder. Unity's Resources.Load gives null there.
        /// </summary>
        public static Object Load(string path, Type type)
        {
            if (registered.TryGetValue(path, out Object o))
            {
                if (type.IsInstanceOfType(o)) return o;
                if (o is GameObject g && typeof(Component).IsAssignableFrom(type)) return g.GetComponent(type);
            }
            return (Object)Engine.BlankOf(type == typeof(Object) ? typeof(GameObject) : type, path);
        }
    }

    public static class SystemInfo
    {
        /// <summary>The device id: setting UNITY_DEVICE_ID, else one made from the machine name.</summary>
        public static string deviceUniqueIdentifier
        {
            get { return Environment.GetEnvironmentVariable("UNITY_DEVICE_ID") ?? ("dev-" + Environment.MachineName).ToLowerInvariant(); }
        }
    }

    public static class Caching
    {
        /// <summary>
        /// Nothing is cleared here; the call only returns true. Unity deletes its cached asset
        /// bundles.
        /// </summary>
        public static bool CleanCache() { return true; }
    }

    public class LayerMask
    {
        static readonly List<string> names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
        public static int NameToLayer(string layerName)
        {
            // An unknown layer name is appended and gets a new index here. Unity's
            // LayerMask.NameToLayer returns -1 for a name that is not defined.
            int i = names.IndexOf(layerName);
            if (i < 0) { names.Add(layerName); i = names.Count - 1; }
            return i;
        }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) { Engine.RequestScene(Engine.SceneName(sceneBuildIndex)); }
    }
}
