// Stand-in for the Unity engine's value types and maths (UnityEngine.Vector2, Vector3, Color,
// Color32, Mathf, Random, Time).
using System;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y) { this.x = x; this.y = y; }

        public static Vector2 zero { get { return new Vector2(0f, 0f); } }

        public static float Distance(Vector2 a, Vector2 b)
        {
            float dx = a.x - b.x, dy = a.y - b.y;
            return (float)Math.Sqrt(dx * dx + dy * dy);
        }

        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0f); }
        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
        public static Vector3 one { get { return new Vector3(1f, 1f, 1f); } }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public struct Color32
    {
        public byte r, g, b, a;

        public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }

        public static implicit operator Color(Color32 c) { return new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f); }
    }

    public static class Mathf
    {
        public static float Abs(float f) { return Math.Abs(f); }
        public static float Floor(float f) { return (float)Math.Floor(f); }
        public static int FloorToInt(float f) { return (int)Math.Floor(f); }
        public static float Clamp01(float f) { return f < 0f ? 0f : f > 1f ? 1f : f; }
    }

    /// <summary>A xorshift128 generator; setting seed restarts it, as in Unity.</summary>
    public static class Random
    {
        private static uint x, y, z, w;

        static Random() { seed = Environment.TickCount; }

        /// <summary>
        /// Only a setter exists in this stub, while Unity's own Random.seed can also be read.
        /// </summary>
        public static int seed
        {
            set
            {
                // splitmix32 spreads neighbouring seeds apart, since callers reseed with a counter.
                uint s = (uint)value;
                x = Mix(ref s); y = Mix(ref s); z = Mix(ref s); w = Mix(ref s) | 1u;
            }
        }

        private static uint Mix(ref uint s)
        {
            uint v = s += 0x9E3779B9u;
            v = (v ^ (v >> 16)) * 0x85EBCA6Bu;
            v = (v ^ (v >> 13)) * 0xC2B2AE35u;
            return v ^ (v >> 16);
        }

        private static uint Next()
        {
            uint t = x ^ (x << 11);
            x = y; y = z; z = w;
            return w = w ^ (w >> 19) ^ t ^ (t >> 8);
        }

        /// <summary>min inclusive, max exclusive.</summary>
        public static int Range(int min, int max)
        {
            if (max <= min) return min;
            return min + (int)(Next() % (uint)(max - min));
        }

        /// <summary>Both ends inclusive.</summary>
        public static float Range(float min, float max)
        {
            return min + (max - min) * (Next() / (float)uint.MaxValue);
        }
    }

    /// <summary>A frame is 1/30 s of unscaled time; deltaTime is that times timeScale.</summary>
    public static class Time
    {
        internal static double timeValue;
        private static float scale = 1f;

        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float timeScale { get { return scale; } set { scale = value < 0f ? 0f : value; } }

        internal static void Reset() { timeValue = 0; scale = 1f; deltaTime = 0f; unscaledDeltaTime = 0f; }
    }
}
