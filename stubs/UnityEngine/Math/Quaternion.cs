// Stand-in for the game engine (not the engine itself): rotations used by the game's scripts and the stand-in's Transform.
using System;
using System.Globalization;

namespace UnityEngine
{
    public struct Quaternion : IEquatable<Quaternion>
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

        public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

        public static float Dot(Quaternion a, Quaternion b) { return a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w; }

        // Unit-length copy; identity when the quaternion is (nearly) zero, e.g. new Quaternion(0,0,0,0).
        public static Quaternion Normalize(Quaternion q)
        {
            float m = (float)Math.Sqrt(Dot(q, q));
            if (m < 1e-6f)
                return identity;
            return new Quaternion(q.x / m, q.y / m, q.z / m, q.w / m);
        }

        public Quaternion normalized { get { return Normalize(this); } }

        // Rotation by the given angles in degrees: about Z first, then X, then Y.
        public static Quaternion Euler(float x, float y, float z)
        {
            double hx = x * Math.PI / 360.0, hy = y * Math.PI / 360.0, hz = z * Math.PI / 360.0;
            double sx = Math.Sin(hx), cx = Math.Cos(hx);
            double sy = Math.Sin(hy), cy = Math.Cos(hy);
            double sz = Math.Sin(hz), cz = Math.Cos(hz);
            // Product qy * qx * qz written out.
            return new Quaternion(
                (float)(cy * sx * cz + sy * cx * sz),
                (float)(sy * cx * cz - cy * sx * sz),
                (float)(cy * cx * sz - sy * sx * cz),
                (float)(cy * cx * cz + sy * sx * sz));
        }

        // Turns the forward axis towards the direction, with the world's up kept up.
        public static Quaternion LookRotation(Vector3 forward)
        {
            Vector3 d = forward.normalized;
            return Euler(-Mathf.Asin(Mathf.Clamp(d.y, -1f, 1f)) * Mathf.Rad2Deg, Mathf.Atan2(d.x, d.z) * Mathf.Rad2Deg, 0f);
        }

        public static Quaternion Euler(Vector3 euler) { return Euler(euler.x, euler.y, euler.z); }

        // Angles in degrees, each in [0, 360), that Euler turns back into this rotation.
        public Vector3 eulerAngles
        {
            get
            {
                double n = (double)x * x + (double)y * y + (double)z * z + (double)w * w;
                if (n < 1e-12)
                    return Vector3.zero;
                double s = 2.0 / n;
                double m02 = s * (x * (double)z + w * (double)y);
                double m12 = s * (y * (double)z - w * (double)x);
                double m22 = 1.0 - s * (x * (double)x + y * (double)y);
                double ax, ay, az;
                if (m12 < 0.9999999999 && m12 > -0.9999999999)
                {
                    double m10 = s * (x * (double)y + w * (double)z);
                    double m11 = 1.0 - s * (x * (double)x + z * (double)z);
                    ax = Math.Asin(-m12);
                    ay = Math.Atan2(m02, m22);
                    az = Math.Atan2(m10, m11);
                }
                else
                {
                    // Looking straight up or down: the Z turn is folded into Y.
                    double m00 = 1.0 - s * (y * (double)y + z * (double)z);
                    double m20 = s * (x * (double)z - w * (double)y);
                    ax = m12 < 0 ? Math.PI / 2 : -Math.PI / 2;
                    ay = Math.Atan2(-m20, m00);
                    az = 0.0;
                }
                return new Vector3(Wrap360(ax), Wrap360(ay), Wrap360(az));
            }
            set { this = Euler(value); }
        }

        private static float Wrap360(double radians)
        {
            double d = radians * 180.0 / Math.PI;
            d %= 360.0;
            if (d < 0) d += 360.0;
            float f = (float)d;
            return f >= 360f ? 0f : f;
        }

        public static Quaternion Inverse(Quaternion q)
        {
            float n = Dot(q, q);
            if (n < 1e-12f)
                return q;
            return new Quaternion(-q.x / n, -q.y / n, -q.z / n, q.w / n);
        }

        // t is clamped to [0, 1]; goes the short way round and returns a unit quaternion.
        public static Quaternion Lerp(Quaternion a, Quaternion b, float t)
        {
            t = Mathf.Clamp01(t);
            if (Dot(a, b) < 0f)
                b = new Quaternion(-b.x, -b.y, -b.z, -b.w);
            return Normalize(new Quaternion(
                a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t, a.w + (b.w - a.w) * t));
        }

        // Spherical interpolation at constant angular speed; t is clamped to [0, 1].
        public static Quaternion Slerp(Quaternion a, Quaternion b, float t)
        {
            t = Mathf.Clamp01(t);
            a = Normalize(a);
            b = Normalize(b);
            double cos = Dot(a, b);
            if (cos < 0)
            {
                b = new Quaternion(-b.x, -b.y, -b.z, -b.w);
                cos = -cos;
            }
            if (cos > 0.9995)
                return Lerp(a, b, t);
            double angle = Math.Acos(Math.Min(cos, 1.0));
            double sin = Math.Sin(angle);
            float wa = (float)(Math.Sin((1 - t) * angle) / sin);
            float wb = (float)(Math.Sin(t * angle) / sin);
            return Normalize(new Quaternion(
                a.x * wa + b.x * wb, a.y * wa + b.y * wb, a.z * wa + b.z * wb, a.w * wa + b.w * wb));
        }

        // Applies b first, then a.
        public static Quaternion operator *(Quaternion a, Quaternion b)
        {
            return new Quaternion(
                a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
                a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
                a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
                a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        }

        // Rotates the point v.
        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            Vector3 u = new Vector3(q.x, q.y, q.z);
            Vector3 t = 2f * Vector3.Cross(u, v);
            return v + q.w * t + Vector3.Cross(u, t);
        }

        // Equal when both describe (nearly) the same rotation with the same sign.
        public static bool operator ==(Quaternion a, Quaternion b) { return Dot(a, b) > 0.999999f; }
        public static bool operator !=(Quaternion a, Quaternion b) { return !(a == b); }

        public bool Equals(Quaternion other)
        {
            return x.Equals(other.x) && y.Equals(other.y) && z.Equals(other.z) && w.Equals(other.w);
        }
        public override bool Equals(object other) { return other is Quaternion && Equals((Quaternion)other); }
        public override int GetHashCode()
        {
            return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2) ^ (w.GetHashCode() >> 1);
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1}, {3:F1})", x, y, z, w);
        }
    }
}
