// Stand-in for the Unity engine: no rendering, no sound output, input from the host.
using System;

namespace UnityEngine
{
    public static class Mathf
    {
        public static float Abs(float v) { return Math.Abs(v); }
        public static float Max(float a, float b) { return Math.Max(a, b); }
        public static int Clamp(int v, int min, int max) { return v < min ? min : v > max ? max : v; }
        public static float Clamp(float v, float min, float max) { return v < min ? min : v > max ? max : v; }
        // Unity rounds halves to even.
        public static float Round(float f) { return (float)Math.Round(f); }
        public static int RoundToInt(float f) { return (int)Math.Round(f); }
        public static float Ceil(float f) { return (float)Math.Ceiling(f); }
        public static int CeilToInt(float f) { return (int)Math.Ceiling(f); }
    }

    public static class Random
    {
        internal static System.Random rng = new System.Random(1);

        /// <summary>Max excluded.</summary>
        public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }
        /// <summary>Max included.</summary>
        public static float Range(float min, float max) { return min + (float)rng.NextDouble() * (max - min); }
    }

    public static class Time
    {
        public static float timeScale { get; set; } = 1;
        public static float deltaTime { get { return Engine.FrameTime * timeScale; } }
        public static int frameCount { get; internal set; }
        public static float realtimeSinceStartup { get { return frameCount * Engine.FrameTime; } }
        internal static float time;
    }

    public static class Screen
    {
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
    }

    public static class Application
    {
        public static bool isEditor { get { return false; } }
        public static bool isPlaying { get { return true; } }
        /// <summary>Unity's Assets folder; the host sets it to the checkout, which holds Resources as Assets does.</summary>
        public static string dataPath { get; set; }
        public static void Quit() { Engine.QuitRequested = true; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine("log: " + message); }
    }

    public static class LayerMask
    {
        /// <summary>The one layer the game looks up by name (the map's tiles are 8, water 4, decorations 12).</summary>
        public static int NameToLayer(string name) { return name == "Buildings" ? 9 : -1; }
    }

    public enum CursorMode { Auto }

    public static class Cursor
    {
        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode mode) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute { }
}
