// Stand-in for the Unity engine: Time, Random, Debug, Gizmos, Application, Screen and Input, fed by StandIn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Time
    {
        static float s_timeScale = 1f;

        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }

        public static float timeScale
        {
            get { return s_timeScale; }
            set { s_timeScale = value; }
        }
    }

    public sealed class Random
    {
        /// <summary>
        /// Seeded with 0 until InitState is called, so every run draws the same numbers, unlike
        /// Unity, which seeds from the system at startup.
        /// </summary>
        static System.Random s_random = new System.Random(0);

        public static void InitState(int seed)
        {
            s_random = new System.Random(seed);
        }

        /// <summary>An integer from min up to, but not including, max.</summary>
        public static int Range(int min, int max)
        {
            return max <= min ? min : s_random.Next(min, max);
        }

        /// <summary>A float from min to max, both included.</summary>
        public static float Range(float min, float max)
        {
            return min + (float)(s_random.Next(0, 1 << 24) / (double)((1 << 24) - 1)) * (max - min);
        }
    }

    public sealed class Debug
    {
        public static void Log(object message) { System.Console.Error.WriteLine(message); }
        public static void LogError(object message) { System.Console.Error.WriteLine("Error: " + message); }
        public static void LogWarning(object message) { System.Console.Error.WriteLine("Warning: " + message); }

        /// <summary>Pauses the editor in Unity; there is no editor here.</summary>
        public static void Break() { }
    }

    /// <summary>Editor drawing aids: nothing is drawn.</summary>
    public sealed class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }

    public sealed class Application
    {
        public static string dataPath { get; internal set; }
        public static string persistentDataPath { get; internal set; }
        public static bool isEditor { get { return false; } }

        public static void LoadLevel(string name) { StandIn.QueueLoad(name, false); }
        public static void LoadLevelAdditive(string name) { StandIn.QueueLoad(name, true); }
        /// <summary>
        /// Only sets a flag for the host to read, unlike Unity's player, which closes.
        /// </summary>
        public static void Quit() { StandIn.quitRequested = true; }
    }

    public sealed class Screen
    {
        internal static bool s_fullScreen;

        public static bool fullScreen
        {
            get { return s_fullScreen; }
            set
            {
                s_fullScreen = value;
                StandIn.KeepFullScreen();
            }
        }
        /// <summary>
        /// Always 1920 here, unlike Unity, which gives the current window width in pixels.
        /// </summary>
        public static int width { get { return 1920; } }
    }

    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Return = 13,
        Escape = 27,
        R = 114
    }

    public enum TextAlignment
    {
        Left,
        Center,
        Right
    }

    public enum TextAnchor
    {
        UpperLeft,
        UpperCenter,
        UpperRight,
        MiddleLeft,
        MiddleCenter,
        MiddleRight,
        LowerLeft,
        LowerCenter,
        LowerRight
    }

    /// <summary>Mouse and keyboard as the host set them for this frame.</summary>
    public sealed class Input
    {
        internal static Vector3 s_mousePosition;
        internal static bool s_mouseHeld, s_mouseWasHeld;
        internal static readonly HashSet<KeyCode> s_keysDown = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> s_keysUp = new HashSet<KeyCode>();
        internal static string s_typed = string.Empty;

        public static Vector3 mousePosition { get { return s_mousePosition; } }
        public static string inputString { get { return s_typed; } }

        /// <summary>
        /// Only the left button (0) is tracked, and any other button always reads false, unlike
        /// Unity, which reports the right and middle buttons too.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && s_mouseHeld; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && s_mouseHeld && !s_mouseWasHeld; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && !s_mouseHeld && s_mouseWasHeld; }
        public static bool GetKeyDown(KeyCode key) { return s_keysDown.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return s_keysUp.Contains(key); }
    }
}

namespace UnityEngine.SocialPlatforms
{
    /// <summary>Unity's social platform interface; the game imports the namespace and uses nothing from it.</summary>
    public interface ISocialPlatform
    {
    }
}
