// Stand-in for the Unity engine's input, time and screen (UnityEngine). The host sets each frame's
// input; only the members that the game calls are here.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public enum KeyCode { Space, Escape, LeftArrow, RightArrow }

    public enum ScreenOrientation { Portrait, Landscape }

    /// <summary>A finger; position has y up from the bottom of the screen.</summary>
    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        public static Touch[] touches = new Touch[0];
        public static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        /// <summary>This frame's mouse click in GUI points, if any.</summary>
        public static Vector2? click;

        public static int touchCount => touches.Length;
        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKey(string name) => GetKey(Enum.Parse<KeyCode>(name, true));
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);
        public static float GetAxis(string name) => axes.TryGetValue(name, out float value) ? value : 0;
    }

    /// <summary>Each frame is 1/30 s, scaled by timeScale.</summary>
    public static class Time
    {
        public static float timeScale = 1;
        static double now, sinceLoad, delta;
        public static float time => (float)now;
        public static float deltaTime => (float)delta;
        public static float timeSinceLevelLoad { get => (float)sinceLoad; internal set => sinceLoad = value; }

        internal static void Advance()
        {
            delta = timeScale / 30.0;
            now += delta;
            sinceLoad += delta;
        }
    }

    public static class Screen
    {
        public static int width = 1280, height = 720;
        public static ScreenOrientation orientation;
    }
}
