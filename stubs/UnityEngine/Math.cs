// Stand-in for Unity's value types (vectors, colours, rectangles, rays, planes), done for real.
using System;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public override string ToString() => $"({x:0.###}, {y:0.###})";
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 up => new Vector3(0, 1, 0);
        public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
        /// <summary>
        /// A zero vector gives NaN components here, unlike Unity, which returns Vector3.zero for a
        /// vector too short to normalize.
        /// </summary>
        public Vector3 normalized => this / magnitude;
        public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
        public static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public override string ToString() => $"({x:0.###}, {y:0.###}, {z:0.###})";
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color black => new Color(0, 0, 0, 1);
        public static Color white => new Color(1, 1, 1, 1);
        public static Color Lerp(Color a, Color b, float t)
        {
            t = Mathf.Clamp01(t);
            return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
        }
        public override string ToString() => $"RGBA({r:0.###}, {g:0.###}, {b:0.###}, {a:0.###})";
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
        public bool Contains(Vector2 p) => p.x >= x && p.x < x + width && p.y >= y && p.y < y + height;
        public override string ToString() => $"[{x:0.#},{y:0.#} {width:0.#}x{height:0.#}]";
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
        public Vector3 GetPoint(float distance) => origin + direction * distance;
    }

    public struct Plane
    {
        public Vector3 normal;
        public float distance;
        public Plane(Vector3 inNormal, Vector3 inPoint) { normal = inNormal.normalized; distance = -Vector3.Dot(normal, inPoint); }
        public bool Raycast(Ray ray, out float enter)
        {
            float d = Vector3.Dot(ray.direction, normal);
            enter = 0;
            if (Mathf.Abs(d) < 1e-6f) return false;
            enter = -(Vector3.Dot(ray.origin, normal) + distance) / d;
            return enter > 0;
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;
        public Transform transform => collider.transform;
    }

    public static class Mathf
    {
        public const float Rad2Deg = 57.29578f, Deg2Rad = 0.017453292f;
        public static float Sin(float f) => MathF.Sin(f);
        public static float Abs(float f) => MathF.Abs(f);
        public static float Sqrt(float f) => MathF.Sqrt(f);
        public static float Atan2(float y, float x) => MathF.Atan2(y, x);
        public static float Clamp01(float f) => f < 0 ? 0 : f > 1 ? 1 : f;
    }

    /// <summary>Affine 4x4 matrix, row-major, for the transform hierarchy and the camera.</summary>
    internal struct M4
    {
        public float[] m;
        public static M4 Identity => new M4 { m = new float[] { 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1 } };

        public static M4 operator *(M4 a, M4 b)
        {
            var r = new float[16];
            for (int i = 0; i < 4; i++)
                for (int j = 0; j < 4; j++)
                    for (int k = 0; k < 4; k++) r[i * 4 + j] += a.m[i * 4 + k] * b.m[k * 4 + j];
            return new M4 { m = r };
        }

        public Vector3 Point(Vector3 p) => Vector(p) + new Vector3(m[3], m[7], m[11]);
        public Vector3 Vector(Vector3 v) => new Vector3(m[0] * v.x + m[1] * v.y + m[2] * v.z, m[4] * v.x + m[5] * v.y + m[6] * v.z, m[8] * v.x + m[9] * v.y + m[10] * v.z);

        static M4 Of(float a, float b, float c, float d, float e, float f, float g, float h, float i) =>
            new M4 { m = new float[] { a, b, c, 0, d, e, f, 0, g, h, i, 0, 0, 0, 0, 1 } };

        // Unity turns about z, then x, then y: R = Ry * Rx * Rz.
        public static M4 Rotation(Vector3 euler)
        {
            float x = euler.x * Mathf.Deg2Rad, y = euler.y * Mathf.Deg2Rad, z = euler.z * Mathf.Deg2Rad;
            var rx = Of(1, 0, 0, 0, MathF.Cos(x), -MathF.Sin(x), 0, MathF.Sin(x), MathF.Cos(x));
            var ry = Of(MathF.Cos(y), 0, MathF.Sin(y), 0, 1, 0, -MathF.Sin(y), 0, MathF.Cos(y));
            var rz = Of(MathF.Cos(z), -MathF.Sin(z), 0, MathF.Sin(z), MathF.Cos(z), 0, 0, 0, 1);
            return ry * rx * rz;
        }

        public static M4 Translate(Vector3 p) { var r = Identity; r.m[3] = p.x; r.m[7] = p.y; r.m[11] = p.z; return r; }
        public static M4 Scale(Vector3 s) => Of(s.x, 0, 0, 0, s.y, 0, 0, 0, s.z);

        public static M4 TRS(Vector3 p, Vector3 euler, Vector3 s) => Translate(p) * Rotation(euler) * Scale(s);

        public static M4 InverseTRS(Vector3 p, Vector3 euler, Vector3 s)
        {
            var r = Rotation(euler);
            var rt = Of(r.m[0], r.m[4], r.m[8], r.m[1], r.m[5], r.m[9], r.m[2], r.m[6], r.m[10]);
            return Scale(new Vector3(1 / s.x, 1 / s.y, 1 / s.z)) * rt * Translate(p * -1);
        }
    }
}
