// Stand-in for the Unity engine: input, screen, camera, cursor, GUI labels, plain holders (textures, audio, particles, lights, animator), Debug, Gizmos, attributes. Not the engine.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, Delete = 127,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
        Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6,
    }

    public static class Input
    {
        /// <summary>
        /// Key states come only from SetKey and SetMouseButton, not from devices, and reach GetKey,
        /// GetKeyDown and GetKeyUp only after the next NewFrame; the mouse position changes at
        /// once.
        /// </summary>
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), now = new HashSet<KeyCode>(), before = new HashSet<KeyCode>();
        static Vector3 mouse;
        public static void SetKey(KeyCode key, bool down) { if (down) held.Add(key); else held.Remove(key); }
        public static void SetMouseButton(int button, bool down) => SetKey(KeyCode.Mouse0 + button, down);
        public static void SetMousePosition(Vector3 screenPoint) { mouse = screenPoint; }
        internal static void NewFrame() { before.Clear(); before.UnionWith(now); now.Clear(); now.UnionWith(held); }
        internal static void Clear() { held.Clear(); now.Clear(); before.Clear(); mouse = Vector3.zero; }

        public static Vector3 mousePosition => mouse;
        public static bool GetKey(KeyCode key) => now.Contains(key);
        public static bool GetKeyDown(KeyCode key) => now.Contains(key) && !before.Contains(key);
        public static bool GetKeyUp(KeyCode key) => !now.Contains(key) && before.Contains(key);
        public static bool GetKeyDown(string name) => GetKeyDown(Key(name));
        public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => GetKeyUp(KeyCode.Mouse0 + button);

        static KeyCode Key(string name)
        {
            string n = name.ToLowerInvariant();
            if (n.Length == 1 && char.IsDigit(n[0])) return KeyCode.Alpha0 + (n[0] - '0');
            switch (n)
            {
                case "left ctrl": return KeyCode.LeftControl;
                case "right ctrl": return KeyCode.RightControl;
                case "enter": return KeyCode.Return;
                case "up": case "down": case "left": case "right": return (KeyCode)Enum.Parse(typeof(KeyCode), n + "arrow", true);
            }
            if (n.StartsWith("mouse ") && int.TryParse(n.Substring(6), out int b)) return KeyCode.Mouse0 + b;
            return Enum.TryParse(n.Replace(" ", ""), true, out KeyCode k) ? k : throw new ArgumentException("Input Key named: " + name + " is unknown");
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 800 by 600, whereas Unity reports the real window size.
        /// </summary>
        public static int width => 800;
        public static int height => 600;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 20;
        public static Camera main => EngineLoop.FindAll<Camera>().FirstOrDefault(c => c.enabled && c.gameObject.tag == "MainCamera");
        float Upp => 2 * orthographicSize / Screen.height;

        /// <summary>
        /// Assumes a top-down view: the ray starts at camera height and points straight down,
        /// ignoring rotation and projection, unlike Unity.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Ray(new Vector3(c.x + (p.x - Screen.width / 2f) * Upp, c.y, c.z + (p.y - Screen.height / 2f) * Upp), Vector3.down);
        }
        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            Vector3 c = transform.position;
            return new Vector3((w.x - c.x) / Upp + Screen.width / 2f, (w.z - c.z) / Upp + Screen.height / 2f, c.y - w.y);
        }
        public Vector3 WorldToViewportPoint(Vector3 w) => ScreenToViewportPoint(WorldToScreenPoint(w));
        public Vector3 ScreenToViewportPoint(Vector3 p) => new Vector3(p.x / Screen.width, p.y / Screen.height, p.z);
    }

    public enum CursorMode { Auto, ForceSoftware }

    public static class Cursor
    {
        public static Texture2D current;
        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) { current = texture; }
    }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
    public class GUIStyleState { public Color textColor = Color.black; }
    public class GUIStyle
    {
        public TextAnchor alignment;
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }

    public static class GUI
    {
        public static readonly List<string> labels = new List<string>();
        /// <summary>
        /// Only records the text; position and style are ignored and nothing is drawn, unlike
        /// Unity's GUI.Label.
        /// </summary>
        public static void Label(Rect position, string text, GUIStyle style) => labels.Add(text);
    }

    public class Texture : Object
    {
        public int width, height;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Sprite : Object { }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public float pitch = 1;
        public AudioClip lastClip;
        public void PlayOneShot(AudioClip clip) { lastClip = clip; }
        /// <summary>
        /// volumeScale is ignored and nothing plays; only the clip is recorded.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale) { lastClip = clip; }
    }

    public class ParticleSystem : Component
    {
        public bool enableEmission = true;
    }

    public class Light : Behaviour
    {
        public Color color = Color.white;
    }

    public class AnimationClip : Object { public float length; }
    public struct AnimatorClipInfo { public AnimationClip clip; }

    public class Animator : Behaviour
    {
        public float speed = 1;
        public string lastTrigger;
        public float clipLength = 1;
        public bool isInitialized => go != null && go.inScene && go.activeInHierarchy;
        public void SetTrigger(string name) { lastTrigger = name; }
        public void Rebind() { }
        /// <summary>
        /// Returns one made-up clip named clip, of length clipLength, for any layer, not the clips
        /// of the playing state as in Unity.
        /// </summary>
        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex) =>
            new[] { new AnimatorClipInfo { clip = new AnimationClip { name = "clip", length = clipLength } } };
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message ?? "Null");
        public static void LogError(object message) => Console.WriteLine("Error: " + (message ?? "Null"));
    }

    public static class Gizmos
    {
        public static Color color;
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    public class PropertyAttribute : Attribute { }
    public sealed class SpaceAttribute : PropertyAttribute { }
    public sealed class CreateAssetMenuAttribute : Attribute { public string fileName, menuName; }
}
