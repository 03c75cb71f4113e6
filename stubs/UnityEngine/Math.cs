// Stand-in for Unity's engine API: a plain replacement, not Unity. The vector and rotation maths the scripts use.
namespace UnityEngine
{
    /// <summary>
    /// Unity's Vector2 also has subtraction, scaling, equality operators and more; here there is
    /// only addition and the conversions to and from Vector3.
    /// </summary>
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 right => new Vector2(1, 0);
        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        public static Quaternion identity => new Quaternion(0, 0, 0, 1);
        public static Quaternion Euler(Vector3 euler) => Euler(euler.x, euler.y, euler.z);

        // Degrees, turned about z, then x, then y, as Unity does.
        public static Quaternion Euler(float x, float y, float z)
        {
            double h = System.Math.PI / 360;
            float cx = (float)System.Math.Cos(x * h), sx = (float)System.Math.Sin(x * h);
            float cy = (float)System.Math.Cos(y * h), sy = (float)System.Math.Sin(y * h);
            float cz = (float)System.Math.Cos(z * h), sz = (float)System.Math.Sin(z * h);
            return new Quaternion(cy * sx * cz + sy * cx * sz, sy * cx * cz - cy * sx * sz,
                                  cy * cx * sz - sy * sx * cz, cy * cx * cz + sy * sx * sz);
        }

        /// <summary>
        /// Turns the vector by the quaternion, like Unity's operator, but no
        /// Quaternion-by-Quaternion product or equality operator is given.
        /// </summary>
        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            float tx = 2 * (q.y * v.z - q.z * v.y), ty = 2 * (q.z * v.x - q.x * v.z), tz = 2 * (q.x * v.y - q.y * v.x);
            return new Vector3(v.x + q.w * tx + q.y * tz - q.z * ty,
                               v.y + q.w * ty + q.z * tx - q.x * tz,
                               v.z + q.w * tz + q.x * ty - q.y * tx);
        }
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public static class Mathf
    {
        public static float Sin(float f) => (float)System.Math.Sin(f);
        public static int FloorToInt(float f) => (int)System.Math.Floor(f);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);
        public static float Range(float minInclusive, float maxInclusive) =>
            minInclusive + (maxInclusive - minInclusive) * random.Next(int.MaxValue) / (float)(int.MaxValue - 1);
    }
}
