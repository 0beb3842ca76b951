// Stand-in for the Unity engine's runtime services (UnityEngine: Time, Input, KeyCode, Screen, Debug,
// Application, Resources, script attributes, UnityException; UnityEngine.SceneManagement).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Frame-stepped time: Engine.Frame advances it by Engine.FrameLength (scaled by timeScale).</summary>
    public static class Time
    {
        static float s_TimeScale = 1f;
        internal static double s_Time, s_UnscaledTime;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time => (float)s_Time;
        public static float unscaledTime => (float)s_UnscaledTime;
        /// <summary>
        /// Unlike Unity, whose value is wall-clock time that also advances during a frame, this
        /// only moves when Advance steps the frame.
        /// </summary>
        public static float realtimeSinceStartup => (float)s_UnscaledTime;
        /// <summary>
        /// Unity resets this to zero when a scene loads, but this stub returns the total scaled
        /// time since start.
        /// </summary>
        public static float timeSinceLevelLoad => (float)s_Time;
        public static int frameCount { get; private set; }
        public static float timeScale { get { return s_TimeScale; } set { s_TimeScale = Math.Max(0f, value); } }

        internal static void Advance(float dt)
        {
            unscaledDeltaTime = dt;
            deltaTime = dt * s_TimeScale;
            s_Time += (double)dt * s_TimeScale;
            s_UnscaledTime += dt;
            frameCount++;
        }
    }

    /// <summary>Keys come from Engine.HoldKeys, sampled at the start of each frame.</summary>
    public static class Input
    {
        static HashSet<KeyCode> s_Now = new HashSet<KeyCode>(), s_Prev = new HashSet<KeyCode>();

        internal static void Advance(HashSet<KeyCode> held)
        {
            s_Prev = s_Now;
            s_Now = new HashSet<KeyCode>(held);
        }

        public static bool GetKey(KeyCode key) => s_Now.Contains(key);
        public static bool GetKeyDown(KeyCode key) => s_Now.Contains(key) && !s_Prev.Contains(key);
        public static bool GetKeyUp(KeyCode key) => !s_Now.Contains(key) && s_Prev.Contains(key);
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306, RightAlt = 307, LeftAlt = 308,
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1920x1080 here, while Unity returns the current window or screen size.
        /// </summary>
        public static int width => 1920;
        public static int height => 1080;
    }

    /// <summary>Each call writes one line to Console.Out at once.</summary>
    public static class Debug
    {
        static void Write(string prefix, object message)
        {
            string text = message == null ? "Null" : message.ToString();
            Console.Out.WriteLine(prefix + text.Replace("\r\n", " | ").Replace("\n", " | "));
        }
        public static void Log(object message) => Write("", message);
        public static void Log(object message, Object context) => Write("", message);
        public static void LogWarning(object message) => Write("Warning: ", message);
        public static void LogWarning(object message, Object context) => Write("Warning: ", message);
        public static void LogError(object message) => Write("Error: ", message);
        public static void LogError(object message, Object context) => Write("Error: ", message);
        public static void LogException(Exception exception) => Write("Exception: ", exception);
        public static void LogException(Exception exception, Object context) => Write("Exception: ", exception);
    }

    public static class Application
    {
        /// <summary>
        /// Always true in this stub, unlike Unity, which returns false in edit mode.
        /// </summary>
        public static bool isPlaying => true;
        /// <summary>Sets Engine.QuitRequested; the player ends its loop on it.</summary>
        public static void Quit() { Engine.QuitRequested = true; }
    }

    /// <summary>
    /// No assets ship with the project: an image path loads a blank placeholder (Texture2D, or a Sprite
    /// over one), the same instance for the same path; other asset types load as null.
    /// </summary>
    public static class Resources
    {
        static readonly Dictionary<string, Object> s_Loaded = new Dictionary<string, Object>();

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path, Type type)
        {
            if (string.IsNullOrEmpty(path)) return null;
            bool sprite = type == typeof(Sprite);
            if (!sprite && !type.IsAssignableFrom(typeof(Texture2D))) return null;
            string key = (sprite ? "s:" : "t:") + path;
            if (s_Loaded.TryGetValue(key, out Object o)) return o;
            if (sprite)
                o = Sprite.Create((Texture2D)Load(path, typeof(Texture2D)), new Rect(0f, 0f, 64f, 64f), new Vector2(0.5f, 0.5f));
            else
                o = new Texture2D(64, 64);
            o.name = path.Substring(path.LastIndexOf('/') + 1);
            s_Loaded[key] = o;
            return o;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        internal readonly Type m_Type0, m_Type1, m_Type2;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2) : this(requiredComponent) { m_Type1 = requiredComponent2; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3) : this(requiredComponent, requiredComponent2) { m_Type2 = requiredComponent3; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
        public AddComponentMenu(string menuName, int order) { }
    }

    public class UnityException : Exception
    {
        public UnityException() { }
        public UnityException(string message) : base(message) { }
        public UnityException(string message, Exception innerException) : base(message, innerException) { }
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>Only `using`d by the game: one type so the namespace exists.</summary>
    public static class SceneManager { }
}
