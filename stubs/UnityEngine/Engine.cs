// Stand-in for the Unity engine: Time, Input, PlayerPrefs, Application, Resources, Debug, Screen,
// Cursor, QualitySettings, GUI and the attributes, holding the values that the scripts and Host set.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float time;
        public static float deltaTime = 0.02f;
        public static float timeScale = 1f;
    }

    public static class Debug
    {
        public static void Log(object message) { Host.Logs.Add(message + ""); }
        public static void LogWarning(object message) { Host.Logs.Add(message + ""); }
        public static void LogError(object message) { Host.Errors.Add(message + ""); }
    }

    public enum KeyCode
    {
        None, Backspace, Tab, Return, Escape, Space, Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Keypad0, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9, KeypadEnter,
        Home, End, PageUp, PageDown, Insert, Delete,
        UpArrow, DownArrow, RightArrow, LeftArrow, F1, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        LeftShift, RightShift, LeftControl, RightControl, LeftAlt, RightAlt,
        Mouse0, Mouse1, Mouse2,
        JoystickButton0, JoystickButton1, JoystickButton2, JoystickButton3, JoystickButton4, JoystickButton5,
        JoystickButton6, JoystickButton7, JoystickButton8, JoystickButton9,
        Joystick1Button0, Joystick1Button1, Joystick1Button2, Joystick1Button3, Joystick1Button4, Joystick1Button5,
        Joystick1Button6, Joystick1Button7, Joystick1Button8, Joystick1Button9,
        Joystick2Button0, Joystick2Button1, Joystick2Button2, Joystick2Button3, Joystick2Button4, Joystick2Button5,
        Joystick2Button6, Joystick2Button7, Joystick2Button8, Joystick2Button9,
    }

    /// <summary>Keys, buttons, axes and joysticks as the host sets them; a key or button pressed is "down" for the next frame only.</summary>
    public static class Input
    {
        static readonly HashSet<string> held = new HashSet<string>(), down = new HashSet<string>(), pressed = new HashSet<string>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static string[] joysticks = new string[0];

        internal static void Reset() { held.Clear(); down.Clear(); pressed.Clear(); axes.Clear(); joysticks = new string[0]; }
        internal static void BeginFrame() { down.Clear(); down.UnionWith(pressed); pressed.Clear(); }

        /// <summary>Host: presses a key (KeyCode name) or a button (its Input Manager name); held until Release.</summary>
        public static void Press(string keyOrButton) { held.Add(keyOrButton); pressed.Add(keyOrButton); }
        public static void Press(KeyCode key) { Press(key.ToString()); }
        public static void Release(string keyOrButton) { held.Remove(keyOrButton); }
        public static void Release(KeyCode key) { Release(key.ToString()); }
        public static void SetAxis(string axis, float value) { axes[axis] = value; }
        public static void SetJoysticks(params string[] names) { joysticks = names; }

        public static bool GetKey(KeyCode key) { return held.Contains(key.ToString()); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key.ToString()); }
        /// <summary>
        /// Only the exact name the host pressed counts, with no Input Manager mapping; in Unity a
        /// button fires from the keys bound to it in the Input Manager.
        /// </summary>
        public static bool GetButtonDown(string buttonName) { return down.Contains(buttonName); }
        public static bool GetMouseButtonDown(int button) { return down.Contains("Mouse" + button); }
        /// <summary>
        /// An axis keeps the value the host set until it is set again, with no smoothing or return
        /// to 0; Unity eases keyboard axes toward the input.
        /// </summary>
        public static float GetAxis(string axisName) { float v; return axes.TryGetValue(axisName, out v) ? v : 0f; }
        public static string[] GetJoystickNames() { return joysticks; }
    }

    /// <summary>Kept in memory; Save writes them to File, which a new start reads back.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        static string file;

        /// <summary>Host: the file that Save writes and that this call reads back now (null: memory only).</summary>
        public static string File
        {
            get { return file; }
            set
            {
                file = value; values.Clear();
                if (file == null || !System.IO.File.Exists(file)) return;
                foreach (string line in System.IO.File.ReadAllLines(file))
                {
                    string[] p = line.Split('\t');
                    if (p.Length < 3) continue;
                    string key = Uri.UnescapeDataString(p[1]), v = Uri.UnescapeDataString(p[2]);
                    values[key] = p[0] == "i" ? int.Parse(v, CultureInfo.InvariantCulture) : p[0] == "f" ? (object)float.Parse(v, CultureInfo.InvariantCulture) : v;
                }
            }
        }
        internal static void Reset() { values.Clear(); file = null; }

        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static void DeleteAll() { values.Clear(); }
        public static void DeleteKey(string key) { values.Remove(key); }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { object v; return values.TryGetValue(key, out v) && v is int i ? i : defaultValue; }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue) { object v; return values.TryGetValue(key, out v) && v is float f ? f : defaultValue; }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { object v; return values.TryGetValue(key, out v) && v is string s ? s : defaultValue; }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static void SetFloat(string key, float value) { values[key] = value; }
        public static void SetString(string key, string value) { values[key] = value; }
        public static void Save()
        {
            if (file == null) return;
            System.IO.File.WriteAllLines(file, values.Select(kv => (kv.Value is int ? "i" : kv.Value is float ? "f" : "s") + "\t"
                + Uri.EscapeDataString(kv.Key) + "\t" + Uri.EscapeDataString(Convert.ToString(kv.Value, CultureInfo.InvariantCulture))));
        }
    }

    public class AsyncOperation
    {
        internal string scene;
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
        public bool allowSceneActivation = true;
    }

    /// <summary>No scene files exist: a load records the scene asked for and, at the end of the frame, destroys every object not kept by DontDestroyOnLoad.</summary>
    public static class Application
    {
        static readonly List<string> scenes = new List<string>();
        static string requested;
        static readonly List<AsyncOperation> loading = new List<AsyncOperation>();

        /// <summary>
        /// The index is the scene's place among the scenes opened so far in this run, not its index
        /// in Unity's build settings.
        /// </summary>
        public static int loadedLevel { get { return scenes.IndexOf(loadedLevelName); } }
        public static string loadedLevelName { get; private set; }
        /// <summary>Host: every scene load the game asked for, in order.</summary>
        public static readonly List<string> Loads = new List<string>();

        internal static void Reset() { requested = null; loading.Clear(); Loads.Clear(); loadedLevelName = ""; }
        /// <summary>Host: the scene that is open now, as the player starts it.</summary>
        public static void SetLoadedLevel(string name) { loadedLevelName = name; if (!scenes.Contains(name)) scenes.Add(name); }

        public static void LoadLevel(string name) { requested = name; Loads.Add(name); }
        /// <summary>
        /// The index picks from the scenes recorded by SetLoadedLevel, not from Unity's build
        /// settings. An index past those recorded throws.
        /// </summary>
        public static void LoadLevel(int index) { LoadLevel(scenes[index]); }
        public static AsyncOperation LoadLevelAsync(string name)
        {
            AsyncOperation op = new AsyncOperation { scene = name };
            loading.Add(op);
            return op;
        }
        public static void Quit() { Host.QuitRequested = true; }

        internal static void TickAsync()
        {
            foreach (AsyncOperation op in loading.ToList())
            {
                // Progress rises by a fixed 0.3 per tick, unlike Unity, where it follows the real
                // load. On the first tick it reaches 0.3 and on the second 0.6. On the third it is
                // clamped to 0.9, and the load then finishes in that same tick if
                // allowSceneActivation is true.
                op.progress = Math.Min(0.9f, op.progress + 0.3f);
                if (op.progress >= 0.9f && op.allowSceneActivation) { loading.Remove(op); op.progress = 1; op.isDone = true; LoadLevel(op.scene); }
            }
        }

        internal static void EndOfFrame()
        {
            if (requested == null) return;
            string name = requested;
            requested = null;
            foreach (GameObject g in Host.SceneObjects().Where(g => g.transform.parent == null && !g.keepOnLoad)) Host.DestroyNow(g);
            SetLoadedLevel(name);
        }
    }

    /// <summary>Prefabs and art are not in this repository: a load gives what the host registered under the path, else a blank placeholder named after it.</summary>
    public static class Resources
    {
        internal static readonly Dictionary<string, Object> registry = new Dictionary<string, Object>();

        /// <summary>Host: registers an asset under a Resources path.</summary>
        public static void Register(string path, Object asset)
        {
            if (asset is GameObject go) Host.MakeAsset(go);
            registry[path] = asset;
        }

        public static Object Load(string path) { return Load(path, typeof(GameObject)); }
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
        public static Object Load(string path, Type systemTypeInstance)
        {
            Object o;
            if (registry.TryGetValue(path, out o) && systemTypeInstance.IsInstanceOfType(o)) return o;
            if (systemTypeInstance == typeof(GameObject) || systemTypeInstance == typeof(Object)) o = Host.Prefab(path);
            else o = (Object)Activator.CreateInstance(systemTypeInstance, true);
            o.name = path;
            registry[path] = o;
            return o;
        }
        public static T[] LoadAll<T>(string path) where T : Object
        {
            string folder = path.TrimEnd('/') + "/";
            return registry.Where(kv => kv.Key.StartsWith(folder)).Select(kv => kv.Value).OfType<T>().ToArray();
        }
    }

    public static class Screen
    {
        public static int width = 1280, height = 720;
        public static bool fullScreen = true;
        internal static void Reset() { width = 1280; height = 720; fullScreen = true; }
        public static void SetResolution(int width, int height, bool fullscreen) { Screen.width = width; Screen.height = height; fullScreen = fullscreen; }
    }

    public enum CursorLockMode { None, Locked, Confined }
    public static class Cursor
    {
        public static bool visible = true;
        public static CursorLockMode lockState;
    }

    public static class QualitySettings
    {
        internal static int level = 2;
        public static string[] names = { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" };
        public static int GetQualityLevel() { return level; }
        public static void IncreaseLevel() { if (level < names.Length - 1) level++; }
        public static void DecreaseLevel() { if (level > 0) level--; }
    }

    /// <summary>OnGUI is not drawn; Button returns true only for the label the host pressed.</summary>
    public static class GUI
    {
        /// <summary>Host: the text of the GUI button that is pressed.</summary>
        public static string pressed;
        public static GUISkin skin;
        public static void Box(Rect position, string text) { }
        public static void Label(Rect position, string text) { }
        public static void DrawTexture(Rect position, Texture image) { }
        public static bool Button(Rect position, string text) { return pressed == text; }
    }

    public class GUISkin : ScriptableObject { }
    public class Texture : Object { }
    public class Texture2D : Texture { }
    public class Sprite : Object { }
    public class Mesh : Object { }
    public class Material : Object { public Color color = Color.white; }
    public class AnimationClip : Object { }
    public class AudioClip : Object { public float length { get; set; } }

    [AttributeUsage(AttributeTargets.Field)] public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Field)] public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    [AttributeUsage(AttributeTargets.Field)] public class MultilineAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class SpaceAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        internal Type type;
        public RequireComponent(Type requiredComponent) { type = requiredComponent; }
    }
}

namespace AOT
{
    [AttributeUsage(AttributeTargets.Method)]
    public class MonoPInvokeCallbackAttribute : Attribute { public MonoPInvokeCallbackAttribute(Type type) { } }
}

namespace UnityEngine.SceneManagement { internal static class Namespace { } }
