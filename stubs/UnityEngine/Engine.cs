// Stand-in for the Unity engine (stubs/UnityEngine): only the members this code base calls, doing
// what the engine would for them. It is not the engine; the host's part (scenes, rendering) is left out.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
        public static void LogWarning(object message) => Console.Error.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
        public static void LogException(Exception exception) => Console.Error.WriteLine("Exception: " + exception);

        /// <summary>
        /// There is no renderer here, so the segment that would be drawn is written to the log.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) =>
            Console.Error.WriteLine($"DrawLine ({start.x}, {start.y}) -> ({end.x}, {end.y}) RGBA({color.r}, {color.g}, {color.b}, {color.a}) for {duration}s");
    }

    public static class Time
    {
        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;
    }

    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    public class Camera
    {
        /// <summary>
        /// There are no scenes here, so the host sets the camera it made.
        /// </summary>
        public static Camera main { get; set; }
        public float aspect { get; set; }
        public float orthographicSize { get; set; }
        public Vector3 position { get; set; }

        /// <summary>
        /// Orthographic view: viewport (0,0) is the bottom left and (1,1) the top right.
        /// </summary>
        public Vector3 ViewportToWorldPoint(Vector3 position) => new Vector3(
            this.position.x + (position.x * 2f - 1f) * orthographicSize * aspect,
            this.position.y + (position.y * 2f - 1f) * orthographicSize);
    }

    public enum RuntimePlatform { OSXPlayer, WindowsPlayer, LinuxPlayer }

    public static class Application
    {
        public static RuntimePlatform platform => OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer
            : OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer;
        public static bool isEditor => false;
        public static bool genuineCheckAvailable => false;
        public static bool genuine => true;
        public static string version { get; } = ProjectSettings.Read("ProjectSettings.asset")
            .Select(line => line.Trim()).Where(line => line.StartsWith("bundleVersion:"))
            .Select(line => line.Substring("bundleVersion:".Length).Trim()).FirstOrDefault() ?? "";
    }

    public struct LayerMask
    {
        /// <summary>
        /// One "- name" entry per layer slot under "layers:"; an empty slot has no name.
        /// </summary>
        private static readonly List<string> layers = ProjectSettings.Read("TagManager.asset")
            .SkipWhile(line => line.Trim() != "layers:").Skip(1).TakeWhile(line => line.TrimStart().StartsWith('-'))
            .Select(line => line.Trim().Substring(1).Trim()).Select(name => name == "" ? null : name).ToList();

        public static int NameToLayer(string layerName) => layerName == null ? -1 : layers.IndexOf(layerName);
    }

    /// <summary>
    /// Unity's text settings files, found as Unity finds them under ProjectSettings/ of the
    /// project, which the build copies next to the assemblies.
    /// </summary>
    internal static class ProjectSettings
    {
        public static string[] Read(string file)
        {
            string path = Path.Combine(AppContext.BaseDirectory, "ProjectSettings", file);
            return File.Exists(path) ? File.ReadAllLines(path) : new string[0];
        }
    }

    /// <summary>
    /// Unity's local key-value store, held in memory for the run.
    /// </summary>
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static bool HasKey(string key) => values.ContainsKey(key);
        public static int GetInt(string key, int defaultValue) => values.TryGetValue(key, out object value) && value is int number ? number : defaultValue;
        public static void SetInt(string key, int value) => values[key] = value;
        public static string GetString(string key, string defaultValue) => values.TryGetValue(key, out object value) && value is string text ? text : defaultValue;
        public static void SetString(string key, string value) => values[key] = value;
        public static void DeleteKey(string key) => values.Remove(key);

        /// <summary>
        /// Nothing to write: the values live only for the run.
        /// </summary>
        public static void Save() { }
    }
}
