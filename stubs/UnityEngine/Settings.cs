// Stand-in for Unity's UnityEngine (Unity 4.x API) so the game's scripts run in a console host; not the real engine.
// Screen modes, quality levels, and PlayerPrefs kept in a text file (one "key<TAB>value" a line).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace UnityEngine
{
    public static class Screen
    {
        static readonly int[] s_Modes = { 800, 600, 1024, 768, 1280, 720, 1280, 1024, 1600, 900, 1920, 1080 };
        public static int width { get; private set; } = 1280;
        public static int height { get; private set; } = 720;
        public static bool fullScreen { get; set; } = true;
        public static Resolution[] resolutions =>
            Enumerable.Range(0, s_Modes.Length / 2).Select(i => new Resolution { width = s_Modes[2 * i], height = s_Modes[2 * i + 1] }).ToArray();
        public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
    }

    public static class QualitySettings
    {
        static int s_Level = 3;
        public static string[] names => new[] { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" };
        public static int GetQualityLevel() => s_Level;
        public static void SetQualityLevel(int index, bool applyExpensiveChanges = true) { s_Level = System.Math.Clamp(index, 0, 5); }
    }

    // Loaded lazily from FilePath (again whenever FilePath changes); written on every change.
    public static class PlayerPrefs
    {
        static Dictionary<string, string> s_Data;
        static string s_LoadedFrom;
        public static string FilePath { get; set; } = Path.Combine(AppContext.BaseDirectory, "playerprefs.txt");

        static Dictionary<string, string> Data
        {
            get
            {
                if (s_Data != null && s_LoadedFrom == FilePath) return s_Data;
                s_Data = new Dictionary<string, string>();
                s_LoadedFrom = FilePath;
                if (File.Exists(FilePath))
                    foreach (string[] kv in File.ReadAllLines(FilePath).Select(l => l.Split('\t')).Where(kv => kv.Length == 2))
                        s_Data[Unescape(kv[0])] = Unescape(kv[1]);
                return s_Data;
            }
        }
        static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        static string Unescape(string s) =>
            Regex.Replace(s, @"\\(.)", m => m.Groups[1].Value == "t" ? "\t" : m.Groups[1].Value == "n" ? "\n" : m.Groups[1].Value == "r" ? "\r" : m.Groups[1].Value);
        static void Set(string key, string value) { Data[key] = value; Save(); }
        static string Get(string key) { string v; return Data.TryGetValue(key, out v) ? v : null; }

        public static int GetInt(string key, int defaultValue = 0) { int v; return int.TryParse(Get(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : defaultValue; }
        public static void SetInt(string key, int value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }
        public static bool HasKey(string key) => Data.ContainsKey(key);
        public static void DeleteAll() { Data.Clear(); Save(); }
        public static void Save()
        {
            string dir = Path.GetDirectoryName(FilePath);
            if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
            File.WriteAllLines(FilePath, Data.Select(kv => Escape(kv.Key) + "\t" + Escape(kv.Value)));
        }
    }
}
