// Stand-in for the game engine's Screen, QualitySettings and PlayerPrefs (no display, no registry):
// the screen is 800x480 with a few resolutions, quality has its level names, and PlayerPrefs are
// kept in memory and in a plain file whose path is a setting.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class SleepTimeout
    {
        public const int SystemSetting = -2;
    }

    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }

        public override string ToString() { return width + " x " + height; }
    }

    public static class Screen
    {
        public static int width { get; private set; }
        public static int height { get; private set; }
        public static bool lockCursor { get; set; }
        public static bool showCursor { get; set; }
        public static int sleepTimeout { get; set; }

        public static Resolution[] resolutions
        {
            get
            {
                return new[] { new Resolution { width = 640, height = 480 }, new Resolution { width = 800, height = 480 },
                    new Resolution { width = 1024, height = 768 }, new Resolution { width = 1280, height = 720 }, new Resolution { width = 1920, height = 1080 } };
            }
        }

        internal static void Reset()
        {
            width = 800;
            height = 480;
        }

        static Screen() { Reset(); }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            // The fullscreen argument is ignored and the size changes at once. In Unity, the
            // switch takes place when the current frame ends.
            Screen.width = width;
            Screen.height = height;
        }
    }

    public static class QualitySettings
    {
        private static int level;

        public static string[] names { get { return new[] { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" }; } }

        internal static void Reset() { level = 3; }

        static QualitySettings() { Reset(); }

        public static int GetQualityLevel() { return level; }

        public static void SetQualityLevel(int index, bool applyExpensiveChanges) { level = Math.Max(0, Math.Min(names.Length - 1, index)); }

        public static void IncreaseLevel() { SetQualityLevel(level + 1, false); }

        public static void DecreaseLevel() { SetQualityLevel(level - 1, false); }
    }

    /// <summary>Kept in memory; read from the file on first use, written to it on Save (and Quit).</summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, object> values;
        private static string file = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "playerprefs.txt";

        /// <summary>Host API: uses the store in this file, or an empty store kept only in memory for null.</summary>
        public static void Use(string path)
        {
            file = path;
            values = null;
        }

        private static Dictionary<string, object> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, object>();
                if (file == null || !File.Exists(file)) return values;
                foreach (string line in File.ReadAllLines(file))
                {
                    string[] parts = line.Split('\t');
                    if (parts.Length != 3) continue;
                    string key = Uri.UnescapeDataString(parts[1]), text = Uri.UnescapeDataString(parts[2]);
                    if (parts[0] == "int") values[key] = int.Parse(text, CultureInfo.InvariantCulture);
                    else if (parts[0] == "float") values[key] = float.Parse(text, CultureInfo.InvariantCulture);
                    else values[key] = text;
                }
                return values;
            }
        }

        public static void Save()
        {
            if (file == null || values == null) return;
            File.WriteAllLines(file, values.Select(p =>
                (p.Value is int ? "int" : p.Value is float ? "float" : "string") + "\t" + Uri.EscapeDataString(p.Key) + "\t" +
                Uri.EscapeDataString(Convert.ToString(p.Value, CultureInfo.InvariantCulture))));
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }

        public static int GetInt(string key) { return Values.TryGetValue(key, out object v) && v is int i ? i : 0; }

        public static float GetFloat(string key) { return Values.TryGetValue(key, out object v) && v is float f ? f : 0f; }

        public static string GetString(string key) { return Values.TryGetValue(key, out object v) && v is string s ? s : string.Empty; }

        public static void SetInt(string key, int value) { Values[key] = value; }

        public static void SetFloat(string key, float value) { Values[key] = value; }

        public static void SetString(string key, string value) { Values[key] = value ?? string.Empty; }
    }
}
