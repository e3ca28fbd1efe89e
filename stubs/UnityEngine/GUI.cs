// Stand-in for the game engine's immediate-mode GUI (no renderer): each frame records what the
// scripts draw (labels, boxes, textures, buttons with their rects) so a host can print the screen,
// and answers the host's click (taken by the first control drawn under it) and typed text.
// GUILayout lays rows top-down inside BeginArea.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class GUIStyle
    {
        public static GUIStyle none { get { return new GUIStyle(); } }
    }

    public class GUISkin
    {
        public Font font;
    }

    public static class GUI
    {
        /// <summary>Host API: one thing drawn this frame.</summary>
        public class Drawn
        {
            public string kind;
            public Rect rect;
            public string text;
            public Texture texture;
            public Color color;

            public override string ToString()
            {
                return kind + " " + (texture != null ? "[" + texture.name + "] " : "") + (text ?? "") + " " + rect;
            }
        }

        /// <summary>Host API: what the scripts drew this frame, in order.</summary>
        public static List<Drawn> drawn = new List<Drawn>();

        public static Color color = Color.white;
        public static GUISkin skin { get; private set; } = new GUISkin();

        private static Rect focused;
        private static bool hasFocus;
        private static bool clickUsed;

        internal static void Reset()
        {
            drawn = new List<Drawn>();
            color = Color.white;
            skin = new GUISkin();
            hasFocus = false;
        }

        internal static void BeginFrame()
        {
            drawn = new List<Drawn>();
            clickUsed = false;
            GUILayout.Reset();
        }

        /// <summary>Host API: the text of every label, box, button and field drawn this frame.</summary>
        public static List<string> Texts()
        {
            return drawn.Where(d => !string.IsNullOrEmpty(d.text)).Select(d => d.text).ToList();
        }

        internal static void Record(string kind, Rect rect, string text, Texture texture = null)
        {
            drawn.Add(new Drawn { kind = kind, rect = rect, text = text, texture = texture, color = color });
        }

        /// <summary>The first control under the click takes it; later ones this frame do not see it.</summary>
        internal static bool Clicked(Rect rect)
        {
            if (clickUsed || !Input.click.HasValue || !rect.Contains(Input.click.Value)) return false;
            return clickUsed = true;
        }

        public static void Label(Rect position, string text) { Record("Label", position, text); }

        public static void Box(Rect position, string text) { Record("Box", position, text); }

        public static void DrawTexture(Rect position, Texture image) { Record("Texture", position, null, image); }

        public static bool Button(Rect position, string text) { return Button(position, text, null); }

        public static bool Button(Rect position, string text, GUIStyle style)
        {
            Record("Button", position, text);
            return Clicked(position);
        }

        /// <summary>True while held: a click in its rect this frame.</summary>
        public static bool RepeatButton(Rect position, string text, GUIStyle style)
        {
            Record("RepeatButton", position, text);
            return Clicked(position);
        }

        public static bool Toggle(Rect position, bool value, string text)
        {
            Record("Toggle", position, text);
            return Clicked(position) ? !value : value;
        }

        /// <summary>A click focuses the field; typed text goes to the focused field, cut to its max length.</summary>
        public static string TextField(Rect position, string text, int maxLength)
        {
            if (Input.click.HasValue)
            {
                hasFocus = Clicked(position);
                focused = position;
            }
            text = text ?? string.Empty;
            if (hasFocus && focused.Equals(position))
            {
                foreach (char c in Input.typed)
                    text = c == '\b' ? (text.Length > 0 ? text.Substring(0, text.Length - 1) : text) : text + c;
                if (text.Length > maxLength) text = text.Substring(0, maxLength);
            }
            Record("TextField", position, text);
            return text;
        }
    }

    public static class GUILayout
    {
        private const float RowHeight = 22f;
        private const float Spacing = 4f;
        private static Rect area;
        private static float y;
        private static bool horizontal;
        private static bool flexible;
        private static float left;
        private static float right;
        private static float rowHeight;

        internal static void Reset()
        {
            area = new Rect(0f, 0f, Screen.width, Screen.height);
            y = 0f;
            horizontal = false;
        }

        public static void BeginArea(Rect screenRect)
        {
            area = screenRect;
            y = screenRect.y;
        }

        public static void EndArea() { Reset(); }

        public static void BeginHorizontal()
        {
            horizontal = true;
            flexible = false;
            left = area.x;
            right = area.x + area.width;
            rowHeight = 0f;
        }

        public static void EndHorizontal()
        {
            if (rowHeight > 0f) y += rowHeight + Spacing;
            horizontal = false;
        }

        /// <summary>What follows it in the row goes to the row's right end.</summary>
        public static void FlexibleSpace() { flexible = true; }

        private static Rect Place(string text)
        {
            float height = Math.Max(1, text.Split('\n').Length) * RowHeight;
            if (!horizontal)
            {
                Rect rect = new Rect(area.x, y, area.width, height);
                y += height + Spacing;
                return rect;
            }
            float width = text.Length * 8f + 16f;
            rowHeight = Math.Max(rowHeight, height);
            if (flexible)
            {
                right -= width;
                return new Rect(right, y, width, height);
            }
            Rect placed = new Rect(left, y, width, height);
            left += width + Spacing;
            return placed;
        }

        public static void Label(string text) { GUI.Record("Label", Place(text), text); }

        public static bool Button(string text)
        {
            Rect rect = Place(text);
            GUI.Record("Button", rect, text);
            return GUI.Clicked(rect);
        }
    }
}
