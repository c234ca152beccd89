// Stand-in for Unity's math types (Vector2, Vector3, Quaternion, Mathf, Random), with only the
// members the scripts and the host use. Rotations follow Unity's convention: y up, z forward.
using System;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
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

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);
        public float magnitude => MathF.Sqrt(x * x + y * y + z * z);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);

        public static float Distance(Vector3 a, Vector3 b)
        {
            return (a - b).magnitude;
        }

        public override string ToString()
        {
            return FormattableString.Invariant($"({x:F2}, {y:F2}, {z:F2})");
        }
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        public static Quaternion operator *(Quaternion a, Quaternion b)
        {
            return new Quaternion(
                a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
                a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
                a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
                a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        }

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            Quaternion r = q * new Quaternion(v.x, v.y, v.z, 0) * Inverse(q);
            return new Vector3(r.x, r.y, r.z);
        }

        public static Quaternion Inverse(Quaternion q)
        {
            return new Quaternion(-q.x, -q.y, -q.z, q.w);
        }

        // Degrees, applied about z, then x, then y, as in Unity.
        public static Quaternion Euler(float x, float y, float z)
        {
            return Axis(0, 1, 0, y) * Axis(1, 0, 0, x) * Axis(0, 0, 1, z);
        }

        static Quaternion Axis(float x, float y, float z, float degrees)
        {
            float half = degrees * MathF.PI / 360;
            return new Quaternion(x * MathF.Sin(half), y * MathF.Sin(half), z * MathF.Sin(half), MathF.Cos(half));
        }

        public static Quaternion LookRotation(Vector3 forward)
        {
            if (forward.magnitude == 0)
            {
                return identity;
            }
            float toDegrees = 180 / MathF.PI;
            return Euler(MathF.Atan2(-forward.y, MathF.Sqrt(forward.x * forward.x + forward.z * forward.z)) * toDegrees, MathF.Atan2(forward.x, forward.z) * toDegrees, 0);
        }

        public static Quaternion Slerp(Quaternion a, Quaternion b, float t)
        {
            t = Mathf.Clamp(t, 0, 1);
            float cos = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
            if (cos < 0)
            {
                b = new Quaternion(-b.x, -b.y, -b.z, -b.w);
                cos = -cos;
            }
            float angle = MathF.Acos(Math.Min(cos, 1));
            if (angle < 0.001f)
            {
                return b;
            }
            float wa = MathF.Sin((1 - t) * angle) / MathF.Sin(angle), wb = MathF.Sin(t * angle) / MathF.Sin(angle);
            return new Quaternion(wa * a.x + wb * b.x, wa * a.y + wb * b.y, wa * a.z + wb * b.z, wa * a.w + wb * b.w);
        }
    }

    public static class Mathf
    {
        public const float Infinity = float.PositiveInfinity;

        public static float Floor(float f)
        {
            return MathF.Floor(f);
        }

        public static float Clamp(float value, float min, float max)
        {
            // Math.Clamp throws when min exceeds max; Unity's Mathf.Clamp does not throw.
            return Math.Clamp(value, min, max);
        }
    }

    public static class Random
    {
        static System.Random generator = new System.Random();

        // The upper bound is excluded, as in Unity's integer Range.
        public static int Range(int minInclusive, int maxExclusive)
        {
            return generator.Next(minInclusive, maxExclusive);
        }
    }
}
