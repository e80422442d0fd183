// Stand-in for the Unity engine's immediate-mode GUI (UnityEngine). Nothing is rendered: each draw
// is recorded with its screen rect so the host can list the frame, and a button or toggle answers
// this frame's click. Only the members that the game calls are here.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object { }
    public class Texture2D : Texture { }
    public class Font : Object { }
    public class GUISkin : Object { }
    public enum FontStyle { Normal, Bold }
    public enum TextAnchor { MiddleCenter }

    public class GUIStyleState
    {
        public Texture2D background;
        public Color textColor;
    }

    public class GUIStyle
    {
        public GUIStyleState normal = new GUIStyleState(), hover = new GUIStyleState(), active = new GUIStyleState();
        public int fontSize;
        public Font font;
        public FontStyle fontStyle;
        public TextAnchor alignment;
    }

    public class GUITexture : Behaviour
    {
        public Rect pixelInset;
    }

    public static class GUI
    {
        public static GUISkin skin;
        public static Matrix4x4 matrix = Matrix4x4.identity;
        /// <summary>This frame's draws, a line each.</summary>
        public static readonly List<string> drawn = new List<string>();
        internal static bool clickUsed;
        static readonly Stack<Vector2> groups = new Stack<Vector2>();
        static Vector2 offset;

        /// <summary>Each behaviour's OnGUI starts with no group and no turn.</summary>
        internal static void Reset()
        {
            groups.Clear();
            offset = Vector2.zero;
            matrix = Matrix4x4.identity;
        }

        static Rect OnScreen(Rect r) => new Rect(r.x + offset.x, r.y + offset.y, r.width, r.height);

        static void Record(string what, Rect position)
        {
            float angle = Mathf.Atan2(matrix.m10, matrix.m00) * Mathf.Rad2Deg;
            string turned = Math.Abs(angle) < 0.01f ? "" : " turned " + Mathf.Text(angle).Trim('(', ')');
            drawn.Add(what + " " + OnScreen(position).ToString().Trim('(', ')').Replace(",", "") + turned);
        }

        static bool Clicked(Rect position)
        {
            // Only group offsets move the rect here; GUI.matrix, which RotateAroundPivot turns, is
            // not applied to the click, whereas Unity maps the mouse through the matrix.
            if (clickUsed || !(Input.click is Vector2 click) || !OnScreen(position).Contains(click)) return false;
            return clickUsed = true;
        }

        static string Name(Object o) => o == null ? "none" : o.name;
        static string Quoted(string text) => "\"" + text + "\"";

        public static void DrawTexture(Rect position, Texture image) => Record("texture " + Name(image), position);

        public static bool Button(Rect position, string text, GUIStyle style)
        {
            Texture2D image = style?.normal.background;
            Record("button " + (image != null ? image.name : text != "" ? Quoted(text) : "none"), position);
            return Clicked(position);
        }

        public static bool Button(Rect position, string text) => Button(position, text, null);

        public static bool Toggle(Rect position, bool value, string text)
        {
            if (Clicked(position)) value = !value;
            Record("toggle " + (value ? "on" : "off"), position);
            return value;
        }

        /// <summary>
        /// The style is ignored for labels and boxes here, while Unity lays out and draws the text
        /// with it.
        /// </summary>
        public static void Label(Rect position, string text, GUIStyle style) => Record("label " + Quoted(text), position);
        public static void Box(Rect position, string text, GUIStyle style) => Record("box " + Quoted(text), position);

        public static void BeginGroup(Rect position)
        {
            groups.Push(offset);
            offset = new Vector2(offset.x + position.x, offset.y + position.y);
        }

        public static void EndGroup() => offset = groups.Pop();
    }

    public static class GUIUtility
    {
        /// <summary>Turns what is drawn next by angle degrees, clockwise on screen, around pivot.</summary>
        public static void RotateAroundPivot(float angle, Vector2 pivot)
        {
            float c = (float)Math.Cos(angle * Mathf.Deg2Rad), s = (float)Math.Sin(angle * Mathf.Deg2Rad);
            Matrix4x4 turn = new Matrix4x4
            {
                m00 = c, m01 = -s, m03 = pivot.x - c * pivot.x + s * pivot.y,
                m10 = s, m11 = c, m13 = pivot.y - s * pivot.x - c * pivot.y,
            };
            GUI.matrix = turn * GUI.matrix;
        }
    }
}
