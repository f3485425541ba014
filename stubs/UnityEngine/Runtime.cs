// Stand-in for the Unity engine: lets the game's scripts run outside Unity; not Unity.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    /// <summary>Frame clock kept by Host; inside FixedUpdate deltaTime is the fixed step.</summary>
    public static class Time
    {
        internal static double timeRaw, unscaledTimeRaw, fixedTimeRaw;
        internal static float deltaRaw, unscaledDeltaRaw;
        internal static bool inFixedStep;

        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;
        public static float time { get { return (float)(inFixedStep ? fixedTimeRaw : timeRaw); } }
        public static float unscaledTime { get { return (float)unscaledTimeRaw; } }
        public static float deltaTime { get { return inFixedStep ? fixedDeltaTime : deltaRaw; } }
        public static float unscaledDeltaTime { get { return unscaledDeltaRaw; } }
        public static int frameCount { get; internal set; }
    }

    public enum KeyCode
    {
        None = 0,
        Escape = 27,
        Space = 32,
        Mouse0 = 323
    }

    /// <summary>Keys and the mouse as the host sets them; "down" and "up" last one frame.</summary>
    public static class Input
    {
        internal static HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; internal set; }

        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
    }

    public static class Random
    {
        static System.Random rng = new System.Random();

        public static void InitState(int seed) { rng = new System.Random(seed); }

        /// <summary>max is excluded; a range that is empty gives min.</summary>
        public static int Range(int min, int max) { return max > min ? min + rng.Next(max - min) : min; }

        public static float Range(float min, float max) { return min + (float)rng.NextDouble() * (max - min); }

        public static float value { get { return (float)rng.NextDouble(); } }
    }

    /// <summary>Key-value store of ints, floats and strings for this run of the host.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> store = new Dictionary<string, object>();

        public static void SetInt(string key, int value) { store[key] = value; }
        public static void SetFloat(string key, float value) { store[key] = value; }
        public static void SetString(string key, string value) { store[key] = value; }
        public static int GetInt(string key, int defaultValue = 0) { return store.TryGetValue(key, out var v) && v is int i ? i : defaultValue; }
        public static float GetFloat(string key, float defaultValue = 0f) { return store.TryGetValue(key, out var v) && v is float f ? f : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { return store.TryGetValue(key, out var v) && v is string s ? s : defaultValue; }
        public static bool HasKey(string key) { return store.ContainsKey(key); }
        public static void DeleteKey(string key) { store.Remove(key); }
        public static void DeleteAll() { store.Clear(); }
        /// <summary>Values are kept in memory for the host's run, so there is nothing to write.</summary>
        public static void Save() { }
    }

    public class TextAsset : Object
    {
        public string text { get; private set; }

        public TextAsset(string text) { this.text = text; }
    }

    /// <summary>Text assets come from the Resources folder beside the program; other assets are registered by the host.</summary>
    public static class Resources
    {
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            if (assets.TryGetValue(path, out var asset)) return asset;
            var file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
            if (!File.Exists(file)) return null;
            var text = new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
            assets[path] = text;
            return text;
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            var asset = Load(path);
            return systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
        }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
    }

    public enum RuntimePlatform { LinuxPlayer = 13, IPhonePlayer = 8, Android = 11 }

    public static class Application
    {
        /// <summary>The game's platform, so its purchase and ad paths run.</summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static string productName { get; internal set; } = "";
        public static int targetFrameRate { get; set; } = -1;

        public static void Quit() { Host.quitRequested = true; }
    }

    /// <summary>Log goes to Host.log; errors and exceptions also to the error stream.</summary>
    public static class Debug
    {
        public static void Log(object message) { Host.log?.WriteLine(message); }

        public static void LogError(object message)
        {
            Host.log?.WriteLine(message);
            Console.Error.WriteLine("error: " + message);
        }

        public static void LogException(Exception exception) { LogError(exception); }
    }

    /// <summary>The device's vibrator: there is none here, so the host counts the calls.</summary>
    public static class Handheld
    {
        public static void Vibrate() { Host.vibrations++; }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute
    {
        public readonly string header;
        public HeaderAttribute(string header) { this.header = header; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    /// <summary>AddComponent adds the required components first.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1, m_Type2;
        public RequireComponent(Type requiredComponent, Type requiredComponent2 = null, Type requiredComponent3 = null)
        {
            m_Type0 = requiredComponent;
            m_Type1 = requiredComponent2;
            m_Type2 = requiredComponent3;
        }
    }
}
