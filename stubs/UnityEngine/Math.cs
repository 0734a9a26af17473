// Stand-in for the Unity engine's math and value types: Vector2, Vector3, Quaternion, Mathf, Color, Gradient, AnimationCurve, Rect.
using System;

namespace UnityEngine
{
    [Serializable]
    public struct Vector2
    {
        public float x, y;
        public Vector2(float p_x, float p_y) { x = p_x; y = p_y; }
        public static Vector2 zero => new Vector2(0, 0);
        public static Vector2 one => new Vector2(1, 1);
        public float sqrMagnitude => x * x + y * y;
        public float magnitude => Mathf.Sqrt(sqrMagnitude);
        public Vector2 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : zero; } }
        public void Normalize() => this = normalized;
        public static float Distance(Vector2 p_a, Vector2 p_b) => (p_a - p_b).magnitude;
        public static Vector2 Lerp(Vector2 p_a, Vector2 p_b, float p_t) => p_a + (p_b - p_a) * Mathf.Clamp01(p_t);
        public static Vector2 Scale(Vector2 p_a, Vector2 p_b) => new Vector2(p_a.x * p_b.x, p_a.y * p_b.y);
        public static Vector2 operator +(Vector2 p_a, Vector2 p_b) => new Vector2(p_a.x + p_b.x, p_a.y + p_b.y);
        public static Vector2 operator -(Vector2 p_a, Vector2 p_b) => new Vector2(p_a.x - p_b.x, p_a.y - p_b.y);
        public static Vector2 operator -(Vector2 p_a) => new Vector2(-p_a.x, -p_a.y);
        public static Vector2 operator *(Vector2 p_a, float p_f) => new Vector2(p_a.x * p_f, p_a.y * p_f);
        public static Vector2 operator *(float p_f, Vector2 p_a) => p_a * p_f;
        public static Vector2 operator /(Vector2 p_a, float p_f) => new Vector2(p_a.x / p_f, p_a.y / p_f);
        public static bool operator ==(Vector2 p_a, Vector2 p_b) => (p_a - p_b).sqrMagnitude < 1e-10f;
        public static bool operator !=(Vector2 p_a, Vector2 p_b) => !(p_a == p_b);
        public static implicit operator Vector3(Vector2 p_v) => new Vector3(p_v.x, p_v.y, 0);
        public static implicit operator Vector2(Vector3 p_v) => new Vector2(p_v.x, p_v.y);
        public override string ToString() { return $"({x:F2}, {y:F2})"; }
    }

    [Serializable]
    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float p_x, float p_y, float p_z = 0f) { x = p_x; y = p_y; z = p_z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 right => new Vector3(1, 0, 0);
        public float sqrMagnitude => x * x + y * y + z * z;
        public float magnitude => Mathf.Sqrt(sqrMagnitude);
        public Vector3 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : zero; } }
        public void Normalize() => this = normalized;
        public static float Distance(Vector3 p_a, Vector3 p_b) => (p_a - p_b).magnitude;
        public static Vector3 Cross(Vector3 p_a, Vector3 p_b) => new Vector3(p_a.y * p_b.z - p_a.z * p_b.y, p_a.z * p_b.x - p_a.x * p_b.z, p_a.x * p_b.y - p_a.y * p_b.x);
        public static Vector3 Lerp(Vector3 p_a, Vector3 p_b, float p_t) => p_a + (p_b - p_a) * Mathf.Clamp01(p_t);
        public static Vector3 Scale(Vector3 p_a, Vector3 p_b) => new Vector3(p_a.x * p_b.x, p_a.y * p_b.y, p_a.z * p_b.z);
        public static Vector3 operator +(Vector3 p_a, Vector3 p_b) => new Vector3(p_a.x + p_b.x, p_a.y + p_b.y, p_a.z + p_b.z);
        public static Vector3 operator -(Vector3 p_a, Vector3 p_b) => new Vector3(p_a.x - p_b.x, p_a.y - p_b.y, p_a.z - p_b.z);
        public static Vector3 operator -(Vector3 p_a) => new Vector3(-p_a.x, -p_a.y, -p_a.z);
        public static Vector3 operator *(Vector3 p_a, float p_f) => new Vector3(p_a.x * p_f, p_a.y * p_f, p_a.z * p_f);
        public static Vector3 operator *(float p_f, Vector3 p_a) => p_a * p_f;
        public static Vector3 operator /(Vector3 p_a, float p_f) => new Vector3(p_a.x / p_f, p_a.y / p_f, p_a.z / p_f);
        public static bool operator ==(Vector3 p_a, Vector3 p_b) => (p_a - p_b).sqrMagnitude < 1e-10f;
        public static bool operator !=(Vector3 p_a, Vector3 p_b) => !(p_a == p_b);
        public override string ToString() { return $"({x:F2}, {y:F2}, {z:F2})"; }
    }

    [Serializable]
    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float p_x, float p_y, float p_z, float p_w) { x = p_x; y = p_y; z = p_z; w = p_w; }
        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        static Quaternion Axis(float p_degrees, float p_x, float p_y, float p_z)
        {
            float h = p_degrees * Mathf.Deg2Rad / 2f, s = Mathf.Sin(h);
            return new Quaternion(p_x * s, p_y * s, p_z * s, Mathf.Cos(h));
        }
        public static Quaternion Euler(float p_x, float p_y, float p_z) => Axis(p_y, 0, 1, 0) * Axis(p_x, 1, 0, 0) * Axis(p_z, 0, 0, 1);
        public static Quaternion Euler(Vector3 p_euler) => Euler(p_euler.x, p_euler.y, p_euler.z);
        public static Quaternion Inverse(Quaternion p_q) => new Quaternion(-p_q.x, -p_q.y, -p_q.z, p_q.w);

        public Vector3 eulerAngles
        {
            get
            {
                float ex = Mathf.Asin(Mathf.Clamp(2f * (w * x - y * z), -1f, 1f));
                float ey = Mathf.Atan2(2f * (x * z + w * y), 1f - 2f * (x * x + y * y));
                float ez = Mathf.Atan2(2f * (x * y + w * z), 1f - 2f * (x * x + z * z));
                return new Vector3(Mathf.Repeat(ex * Mathf.Rad2Deg, 360f), Mathf.Repeat(ey * Mathf.Rad2Deg, 360f), Mathf.Repeat(ez * Mathf.Rad2Deg, 360f));
            }
            set { this = Euler(value); }
        }

        public static Quaternion operator *(Quaternion a, Quaternion b)
        {
            return new Quaternion(a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y, a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
                a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x, a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        }
        public static Vector3 operator *(Quaternion p_q, Vector3 p_v)
        {
            Vector3 u = new Vector3(p_q.x, p_q.y, p_q.z), t = 2f * Vector3.Cross(u, p_v);
            return p_v + p_q.w * t + Vector3.Cross(u, t);
        }
    }

    public static class Mathf
    {
        public const float PI = (float)Math.PI, Deg2Rad = PI / 180f, Rad2Deg = 180f / PI;
        public static float Sin(float p_f) => (float)Math.Sin(p_f);
        public static float Cos(float p_f) => (float)Math.Cos(p_f);
        public static float Asin(float p_f) => (float)Math.Asin(p_f);
        public static float Atan2(float p_y, float p_x) => (float)Math.Atan2(p_y, p_x);
        public static float Sqrt(float p_f) => (float)Math.Sqrt(p_f);
        public static float Abs(float p_f) => Math.Abs(p_f);
        public static int Abs(int p_i) => Math.Abs(p_i);
        public static float Min(float p_a, float p_b) => p_a < p_b ? p_a : p_b;
        public static int Min(int p_a, int p_b) => p_a < p_b ? p_a : p_b;
        public static float Max(float p_a, float p_b) => p_a > p_b ? p_a : p_b;
        public static int Max(int p_a, int p_b) => p_a > p_b ? p_a : p_b;
        public static float Clamp(float p_v, float p_min, float p_max) => p_v < p_min ? p_min : p_v > p_max ? p_max : p_v;
        public static int Clamp(int p_v, int p_min, int p_max) => p_v < p_min ? p_min : p_v > p_max ? p_max : p_v;
        public static float Clamp01(float p_v) => Clamp(p_v, 0f, 1f);
        public static float Lerp(float p_a, float p_b, float p_t) => p_a + (p_b - p_a) * Clamp01(p_t);
        public static float Repeat(float p_t, float p_length) => Clamp(p_t - (float)Math.Floor(p_t / p_length) * p_length, 0f, p_length);
    }

    [Serializable]
    public struct Color
    {
        public float r, g, b, a;
        public Color(float p_r, float p_g, float p_b, float p_a = 1f) { r = p_r; g = p_g; b = p_b; a = p_a; }
        public static Color white => new Color(1, 1, 1);
        public static Color black => new Color(0, 0, 0);
        public static Color clear => new Color(0, 0, 0, 0);
        public static Color Lerp(Color p_a, Color p_b, float p_t)
        {
            p_t = Mathf.Clamp01(p_t);
            return new Color(p_a.r + (p_b.r - p_a.r) * p_t, p_a.g + (p_b.g - p_a.g) * p_t, p_a.b + (p_b.b - p_a.b) * p_t, p_a.a + (p_b.a - p_a.a) * p_t);
        }
        public override string ToString() { return $"RGBA({r:F3}, {g:F3}, {b:F3}, {a:F3})"; }
    }

    [Serializable]
    public struct GradientColorKey
    {
        public Color color;
        public float time;
        public GradientColorKey(Color p_color, float p_time) { color = p_color; time = p_time; }
    }

    [Serializable]
    public struct GradientAlphaKey
    {
        public float alpha, time;
        public GradientAlphaKey(float p_alpha, float p_time) { alpha = p_alpha; time = p_time; }
    }

    [Serializable]
    public class Gradient
    {
        public GradientColorKey[] colorKeys = { new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.white, 1f) };
        public GradientAlphaKey[] alphaKeys = { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) };

        public Color Evaluate(float p_time)
        {
            Color c = Color.white;
            int i = Keyframe.Segment(colorKeys.Length, k => colorKeys[k].time, p_time, out float t);
            if (i >= 0) c = Color.Lerp(colorKeys[i].color, colorKeys[Math.Min(i + 1, colorKeys.Length - 1)].color, t);
            i = Keyframe.Segment(alphaKeys.Length, k => alphaKeys[k].time, p_time, out t);
            c.a = i < 0 ? 1f : Mathf.Lerp(alphaKeys[i].alpha, alphaKeys[Math.Min(i + 1, alphaKeys.Length - 1)].alpha, t);
            return c;
        }
    }

    [Serializable]
    public struct Keyframe
    {
        /// <summary>
        /// Holds only time and value; Unity's Keyframe also carries in and out tangents that shape
        /// the curve between keys.
        /// </summary>
        public float time, value;
        public Keyframe(float p_time, float p_value) { time = p_time; value = p_value; }

        internal static int Segment(int p_count, Func<int, float> p_time, float p_at, out float p_t)
        {
            p_t = 0f;
            if (p_count == 0) return -1;
            if (p_at <= p_time(0)) return 0;
            for (int i = 1; i < p_count; i++)
                if (p_at <= p_time(i)) { p_t = (p_at - p_time(i - 1)) / (p_time(i) - p_time(i - 1)); return i - 1; }
            return p_count - 1;
        }
    }

    [Serializable]
    public class AnimationCurve
    {
        public Keyframe[] keys;
        public AnimationCurve() : this(new Keyframe[0]) { }
        public AnimationCurve(params Keyframe[] p_keys) => keys = p_keys;
        public int length => keys.Length;
        /// <summary>
        /// Blends in a straight line between the two key values around the time and holds the first
        /// or last value outside the keys. Unity instead uses Hermite curves shaped by each key's
        /// tangents, so for keys (0,0) and (1,1) this gives 0.25 at time 0.25 where Unity, with
        /// zero tangents, gives about 0.16.
        /// </summary>
        public float Evaluate(float p_time)
        {
            int i = Keyframe.Segment(keys.Length, k => keys[k].time, p_time, out float t);
            return i < 0 ? 0f : Mathf.Lerp(keys[i].value, keys[Math.Min(i + 1, keys.Length - 1)].value, t);
        }
    }

    [Serializable]
    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float p_x, float p_y, float p_width, float p_height) { x = p_x; y = p_y; width = p_width; height = p_height; }
        public Vector2 size => new Vector2(width, height);
        public Vector2 position => new Vector2(x, y);
    }
}
