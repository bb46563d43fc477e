// Stand-in for Unity's engine: its value types and small static helpers (Vector2, Vector3, Quaternion, Color,
// Rect, Mathf, Random, Time, Debug, Screen) and the RPC attribute.
using System;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y) { this.x = x; this.y = y; }

        public float sqrMagnitude { get { return x * x + y * y; } }

        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float k) { return new Vector3(a.x * k, a.y * k, a.z * k); }

        /// <summary>
        /// Only x and y are printed, where Unity prints all three components.
        /// </summary>
        public override string ToString() { return string.Format("({0:F1}, {1:F1})", x, y); }
    }

    public struct Quaternion
    {
        public static Quaternion identity { get { return new Quaternion(); } }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }

        public static Color white { get { return new Color(1, 1, 1); } }
        public static Color gray { get { return new Color(0.5f, 0.5f, 0.5f); } }
    }

    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public static class Mathf
    {
        public static float Sqrt(float f) { return (float)Math.Sqrt(f); }

        public static float Clamp(float value, float min, float max) { return value < min ? min : value > max ? max : value; }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        public static float value { get { return (float)random.NextDouble(); } }

        /// <summary>The maximum is excluded.</summary>
        public static int Range(int min, int max) { return max <= min ? min : random.Next(min, max); }

        public static float Range(float min, float max) { return min + (max - min) * value; }
    }

    public static class Time
    {
        /// <summary>
        /// Every frame lasts exactly 1/30 s, unlike Unity, which measures the real time between
        /// frames.
        /// </summary>
        public static float deltaTime { get { return Engine.frameTime; } }

        public static float time { get { return Engine.frameCount * Engine.frameTime; } }

        public static int frameCount { get { return Engine.frameCount; } }
    }

    public static class Debug
    {
        public static void Log(object message) { Engine.Err.WriteLine(message); }

        public static void LogWarning(object message) { Engine.Err.WriteLine("Warning: " + message); }

        public static void LogError(object message) { Engine.Err.WriteLine("Error: " + message); }
    }

    public static class Screen
    {
        /// <summary>
        /// The screen size is fixed at 960 by 640, where Unity reports the actual window size.
        /// </summary>
        public static int width { get { return 960; } }

        public static int height { get { return 640; } }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class RPC : Attribute { }
}
