// Stand-in for UnityEngine's value types and small helpers (Vector2, Vector3, Color, Rect, Mathf,
// Random, Time), written for this project.
using System;
using System.Globalization;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1})", x, y);
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 one => new Vector3(1, 1, 1);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z);
        }
    }

    public struct Color : IEquatable<Color>
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1f)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white => new Color(1, 1, 1);
        public static Color black => new Color(0, 0, 0);
        public static Color clear => new Color(0, 0, 0, 0);
        public static Color gray => new Color(0.5f, 0.5f, 0.5f);
        public static Color red => new Color(1, 0, 0);
        public static Color green => new Color(0, 1, 0);

        public static bool operator ==(Color x, Color y) => x.Equals(y);
        public static bool operator !=(Color x, Color y) => !x.Equals(y);

        public bool Equals(Color o) => r == o.r && g == o.g && b == o.b && a == o.a;
        public override bool Equals(object other) => other is Color c && Equals(c);
        public override int GetHashCode() => HashCode.Combine(r, g, b, a);

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
        }
    }

    public struct Rect
    {
        public float width, height;

        public Rect(float x, float y, float width, float height)
        {
            // x and y are dropped, unlike in Unity's Rect, which keeps them; only width, height
            // and size remain.
            this.width = width;
            this.height = height;
        }

        public Vector2 size => new Vector2(width, height);
    }

    public static class Mathf
    {
        public static int FloorToInt(float f) => (int)Math.Floor(f);
    }

    public static class Random
    {
        const int Seed = 20170601;
        /// <summary>
        /// The fixed seed gives the same sequence on every run and after Reset, unlike Unity, whose
        /// generator starts differently each run.
        /// </summary>
        static System.Random rng = new System.Random(Seed);

        /// <summary>An int in [min, max).</summary>
        public static int Range(int min, int max) => min >= max ? min : rng.Next(min, max);

        /// <summary>A float in [min, max].</summary>
        public static float Range(float min, float max) => min + (float)rng.NextDouble() * (max - min);

        internal static void Reset() => rng = new System.Random(Seed);
    }

    public static class Time
    {
        internal const double Step = 0.05;
        internal static double now;

        /// <summary>
        /// Every frame lasts exactly Step seconds here, unlike Unity's measured frame time.
        /// </summary>
        public static float deltaTime => (float)Step;
        public static int frameCount { get; private set; }

        internal static void Advance()
        {
            frameCount++;
            now = frameCount * Step;
        }

        internal static void Reset()
        {
            frameCount = 0;
            now = 0;
        }
    }
}
