// Stand-in for the Unity engine's services: Time, Input, PlayerPrefs (kept in a text file that the
// host reads and writes), the yield instructions, Application, Handheld, Debug and JsonUtility.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime, timeScale = 1f;
    }

    public enum KeyCode { UpArrow, DownArrow }

    /// <summary>Key state that the host sets between frames (Engine.Press and Release).</summary>
    public static class Input
    {
        internal static readonly HashSet<string> held = new HashSet<string>(), down = new HashSet<string>(), up = new HashSet<string>();
        public static bool GetKey(string name) { return held.Contains(name); }
        public static bool GetKeyDown(string name) { return down.Contains(name); }
        public static bool GetKeyUp(string name) { return up.Contains(name); }
        public static bool GetKey(KeyCode key) { return GetKey(key == KeyCode.UpArrow ? "up" : "down"); }
    }

    /// <summary>
    /// Saved values. A missing key, or one of another type, reads 0 or "". The file has one line a
    /// key: its name, its type and its value.
    /// </summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string key) { return values.TryGetValue(key, out var v) && v is int i ? i : 0; }
        public static float GetFloat(string key) { return values.TryGetValue(key, out var v) && v is float f ? f : 0f; }
        public static string GetString(string key) { return values.TryGetValue(key, out var v) && v is string s ? s : ""; }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static void SetFloat(string key, float value) { values[key] = value; }
        public static void SetString(string key, string value) { values[key] = value; }
        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static void DeleteAll() { values.Clear(); }

        public static void Load(string file)
        {
            if (!File.Exists(file)) return;
            foreach (var line in File.ReadAllLines(file))
            {
                string[] part = line.Split(' ', 3);
                if (part.Length < 3) continue;
                if (part[1] == "int") SetInt(part[0], int.Parse(part[2], CultureInfo.InvariantCulture));
                else if (part[1] == "float") SetFloat(part[0], float.Parse(part[2], CultureInfo.InvariantCulture));
                else SetString(part[0], part[2]);
            }
        }

        public static void Save(string file)
        {
            File.WriteAllLines(file, values.Select(p => p.Key + " " + (p.Value is int ? "int" : p.Value is float ? "float" : "string") + " " + Convert.ToString(p.Value, CultureInfo.InvariantCulture)));
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitUntil
    {
        internal readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
    }

    public class AsyncOperation
    {
        public bool isDone { get; internal set; }
    }

    public static class Application
    {
        /// <summary>
        /// This stub only prints the URL; Unity opens it in the platform's browser.
        /// </summary>
        public static void OpenURL(string url) { Console.WriteLine("url: " + url); }
        public static void Quit() { Engine.quit = true; }
    }

    public enum FullScreenMovieControlMode { Full, Minimal, CancelOnInput, Hidden }
    public enum FullScreenMovieScalingMode { None, AspectFit, AspectFill, Fill }

    public static class Handheld
    {
        public static void PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode)
        {
            Console.WriteLine("movie: " + path);
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine("log: " + message); }
        /// <summary>
        /// An empty body here, while Unity draws the line in the editor's Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    public static class JsonUtility
    {
        /// <summary>The object's public fields as JSON.</summary>
        public static string ToJson(object obj)
        {
            var fields = obj.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public);
            // All public instance fields are written, of any type. Unity's JsonUtility also writes
            // private fields marked SerializeField and skips fields it cannot serialize.
            return "{" + string.Join(",", fields.Select(f => JsonSerializer.Serialize(f.Name) + ":" + JsonSerializer.Serialize(f.GetValue(obj), f.FieldType))) + "}";
        }
    }
}
