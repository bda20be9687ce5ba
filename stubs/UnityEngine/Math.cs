// Plain stand-in for UnityEngine's value types (Vector2/3/4, Quaternion, Color, Rect, Mathf).
// Rotation maths hands on to System.Numerics.
using System;
using SN = System.Numerics;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 zero { get { return new Vector2(0, 0); } }

        public static float Distance(Vector2 a, Vector2 b)
        {
            return MathF.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y));
        }

        public static Vector2 operator -(Vector2 a) { return new Vector2(-a.x, -a.y); }
        public static bool operator ==(Vector2 a, Vector2 b) { return Distance(a, b) < 1e-5f; }
        public static bool operator !=(Vector2 a, Vector2 b) { return !(a == b); }
        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }

        /// <summary>
        /// Equals here uses the same 1e-5 distance tolerance as ==, unlike Unity, where Equals
        /// compares the components exactly.
        /// </summary>
        public override bool Equals(object other) { return other is Vector2 v && this == v; }
        public override int GetHashCode() { return x.GetHashCode() ^ y.GetHashCode(); }
        public override string ToString() { return "(" + x.ToString("F2") + ", " + y.ToString("F2") + ")"; }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }
        public static Vector3 up { get { return new Vector3(0, 1, 0); } }
        public static Vector3 forward { get { return new Vector3(0, 0, 1); } }

        public float magnitude { get { return MathF.Sqrt(x * x + y * y + z * z); } }

        public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }
        public static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
        internal static Vector3 Inverse(Vector3 a) { return new Vector3(1 / a.x, 1 / a.y, 1 / a.z); }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public static Vector3 operator *(float d, Vector3 a) { return a * d; }
        public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
        public static bool operator ==(Vector3 a, Vector3 b) { return Distance(a, b) < 1e-5f; }
        public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }

        /// <summary>
        /// As with Vector2, Equals here is approximate, while Unity's Vector3.Equals compares x, y
        /// and z exactly.
        /// </summary>
        public override bool Equals(object other) { return other is Vector3 v && this == v; }
        public override int GetHashCode() { return x.GetHashCode() ^ y.GetHashCode() ^ z.GetHashCode(); }
        public override string ToString() { return "(" + x.ToString("F2") + ", " + y.ToString("F2") + ", " + z.ToString("F2") + ")"; }

        internal SN.Vector3 N() { return new SN.Vector3(x, y, z); }
        internal static Vector3 U(SN.Vector3 v) { return new Vector3(v.X, v.Y, v.Z); }
    }

    public struct Vector4
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public Vector4(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static implicit operator Color(Vector4 v) { return new Color(v.x, v.y, v.z, v.w); }
    }

    public struct Quaternion
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

        // Unity's order: z, then x, then y
        public static Quaternion Euler(float x, float y, float z)
        {
            return U(SN.Quaternion.CreateFromYawPitchRoll(y * Mathf.Deg2Rad, x * Mathf.Deg2Rad, z * Mathf.Deg2Rad));
        }

        public static Quaternion Euler(Vector3 euler) { return Euler(euler.x, euler.y, euler.z); }

        public Vector3 eulerAngles
        {
            get
            {
                float ex = MathF.Asin(Math.Clamp(2 * (w * x - y * z), -1f, 1f));
                float ey = MathF.Atan2(2 * (w * y + x * z), 1 - 2 * (x * x + y * y));
                float ez = MathF.Atan2(2 * (w * z + x * y), 1 - 2 * (x * x + z * z));
                return new Vector3(Mathf.Repeat(ex * Mathf.Rad2Deg, 360), Mathf.Repeat(ey * Mathf.Rad2Deg, 360), Mathf.Repeat(ez * Mathf.Rad2Deg, 360));
            }
        }

        public static Quaternion AngleAxis(float angle, Vector3 axis)
        {
            return U(SN.Quaternion.CreateFromAxisAngle(SN.Vector3.Normalize(axis.N()), angle * Mathf.Deg2Rad));
        }

        public static Quaternion LookRotation(Vector3 forward)
        {
            return LookRotation(forward, Vector3.up);
        }

        /// <summary>
        /// A zero forward vector normalizes to NaN here, so the result has NaN components; Unity
        /// instead logs that the viewing vector is zero and returns the identity.
        /// </summary>
        public static Quaternion LookRotation(Vector3 forward, Vector3 upwards)
        {
            SN.Vector3 f = SN.Vector3.Normalize(forward.N());
            SN.Vector3 r = SN.Vector3.Cross(upwards.N(), f);
            if (r.Length() < 1e-6f)
            {
                // looking along the up direction: turn forward onto it the shortest way
                SN.Vector3 axis = SN.Vector3.Cross(SN.Vector3.UnitZ, f);
                return axis.Length() < 1e-6f ? identity : U(SN.Quaternion.CreateFromAxisAngle(SN.Vector3.Normalize(axis), MathF.Acos(Math.Clamp(f.Z, -1f, 1f))));
            }
            r = SN.Vector3.Normalize(r);
            SN.Vector3 u = SN.Vector3.Cross(f, r);
            SN.Matrix4x4 m = new SN.Matrix4x4(r.X, r.Y, r.Z, 0, u.X, u.Y, u.Z, 0, f.X, f.Y, f.Z, 0, 0, 0, 0, 1);
            return U(SN.Quaternion.CreateFromRotationMatrix(m));
        }

        public static Quaternion Inverse(Quaternion q) { return U(SN.Quaternion.Inverse(q.N())); }

        public static Quaternion operator *(Quaternion a, Quaternion b) { return U(a.N() * b.N()); }
        public static Vector3 operator *(Quaternion q, Vector3 v) { return Vector3.U(SN.Vector3.Transform(v.N(), q.N())); }

        SN.Quaternion N() { return new SN.Quaternion(x, y, z, w); }
        static Quaternion U(SN.Quaternion q) { return new Quaternion(q.X, q.Y, q.Z, q.W); }
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a = 1)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color red { get { return new Color(1, 0, 0); } }
        public static Color green { get { return new Color(0, 1, 0); } }
        public static Color blue { get { return new Color(0, 0, 1); } }
        public static Color cyan { get { return new Color(0, 1, 1); } }
        public static Color yellow { get { return new Color(1, 0.92f, 0.016f); } }
        public static Color white { get { return new Color(1, 1, 1); } }
        public static Color black { get { return new Color(0, 0, 0); } }
        public static Color grey { get { return new Color(0.5f, 0.5f, 0.5f); } }
        public static Color gray { get { return grey; } }

        public override string ToString()
        {
            return "RGBA(" + r.ToString("F3") + ", " + g.ToString("F3") + ", " + b.ToString("F3") + ", " + a.ToString("F3") + ")";
        }
    }

    public struct Rect
    {
        public float x;
        public float y;
        public float width;
        public float height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }

    public static class Mathf
    {
        public const float PI = MathF.PI;
        public const float Deg2Rad = MathF.PI / 180f;
        public const float Rad2Deg = 180f / MathF.PI;

        public static float Sin(float f) { return MathF.Sin(f); }
        public static float Min(float a, float b) { return MathF.Min(a, b); }
        public static float Max(float a, float b) { return MathF.Max(a, b); }
        /// <summary>
        /// Unity clamps this result to the range 0 to length; this stub returns it unclamped,
        /// though ordinary inputs agree, for example Repeat(370, 360) is 10 in both.
        /// </summary>
        public static float Repeat(float t, float length) { return t - MathF.Floor(t / length) * length; }
        public static float PingPong(float t, float length) { return length - MathF.Abs(Repeat(t, length * 2) - length); }
    }
}
