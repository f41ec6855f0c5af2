// Stand-in for UnityEngine's Collider, SphereCollider, BoxCollider and Collision: world shapes and their tests.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Each collider reduces to a Shape, a world-space sphere or oriented box that also carries its
    /// axis-aligned min and max. Overlap rejects on those bounds first, then tests sphere distance,
    /// the closest box point to a sphere, or fifteen separating axes for two boxes. Ray clips a ray
    /// against a sphere or against a box's slabs, and gives no hit when the ray starts inside the
    /// shape.
    /// </summary>
    public class Collider : Component
    {
        bool en = true;
        public bool enabled { get { return en; } set { en = value; } }
        public bool isTrigger;

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; (object)t != null; t = t.parentRaw) { Rigidbody r = t.go.GetComponent<Rigidbody>(); if ((object)r != null) return r; }
                return null;
            }
        }

        public Bounds bounds { get { Shape s = GetShape(); Bounds b = new Bounds(); b.SetMinMax(s.min, s.max); return b; } }

        internal bool Live { get { return !destroyed && en && go.inScene && go.activeInHierarchy; } }

        internal virtual Shape GetShape() { Shape s = new Shape(); s.c = transform.position; s.min = s.max = s.c; return s; }

        internal static Vector3 Abs(Vector3 v) { return new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z)); }
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        public Vector3 center;

        internal override Shape GetShape()
        {
            Vector3 s = Abs(transform.lossyScale);
            return Shape.Sphere(transform.TransformPoint(center), radius * Math.Max(s.x, Math.Max(s.y, s.z)));
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        public Vector3 center;

        internal override Shape GetShape()
        {
            Quaternion q = transform.rotation;
            return Shape.Box(transform.TransformPoint(center), q * Vector3.right, q * Vector3.up, q * Vector3.forward,
                Vector3.Scale(Abs(size), Abs(transform.lossyScale)) * 0.5f);
        }
    }

    public class Collision
    {
        internal Collider c;
        internal Vector3 rv;
        public Collider collider { get { return c; } }
        public Rigidbody rigidbody { get { return c.attachedRigidbody; } }
        public Transform transform { get { Rigidbody r = rigidbody; return r ? r.transform : c.transform; } }
        public GameObject gameObject { get { return transform.gameObject; } }
        public Vector3 relativeVelocity { get { return rv; } }
    }

    internal struct Shape
    {
        public bool box;
        public Vector3 c, h, min, max;
        public Vector3[] ax;
        public float r;

        public static Shape Sphere(Vector3 c, float r)
        {
            Shape s = new Shape { c = c, r = r };
            Vector3 e = new Vector3(r, r, r); s.min = c - e; s.max = c + e;
            return s;
        }

        public static Shape Box(Vector3 c, Vector3 x, Vector3 y, Vector3 z, Vector3 h)
        {
            Shape s = new Shape { box = true, c = c, h = h, ax = new[] { x, y, z } };
            Vector3 e = Collider.Abs(x) * h.x + Collider.Abs(y) * h.y + Collider.Abs(z) * h.z;
            s.min = c - e; s.max = c + e;
            return s;
        }

        Vector3 Local(Vector3 p) { Vector3 d = p - c; return new Vector3(Vector3.Dot(d, ax[0]), Vector3.Dot(d, ax[1]), Vector3.Dot(d, ax[2])); }

        Vector3 Closest(Vector3 p)
        {
            Vector3 l = Local(p);
            return c + ax[0] * Mathf.Clamp(l.x, -h.x, h.x) + ax[1] * Mathf.Clamp(l.y, -h.y, h.y) + ax[2] * Mathf.Clamp(l.z, -h.z, h.z);
        }

        public bool Contains(Vector3 p)
        {
            if (!box) return (p - c).sqrMagnitude < r * r;
            Vector3 l = Local(p);
            return Math.Abs(l.x) < h.x && Math.Abs(l.y) < h.y && Math.Abs(l.z) < h.z;
        }

        public static bool Overlap(Shape a, Shape b, float eps)
        {
            for (int i = 0; i < 3; i++) if (a.min[i] > b.max[i] + eps || b.min[i] > a.max[i] + eps) return false;
            if (!a.box && !b.box) { float rr = a.r + b.r + eps; return (a.c - b.c).sqrMagnitude <= rr * rr; }
            if (!a.box) { Shape t = a; a = b; b = t; }
            if (!b.box) return (b.c - a.Closest(b.c)).magnitude <= b.r + eps;
            Vector3 d = b.c - a.c;
            for (int i = 0; i < 15; i++)
            {
                Vector3 n = i < 3 ? a.ax[i] : i < 6 ? b.ax[i - 3] : Vector3.Cross(a.ax[(i - 6) / 3], b.ax[(i - 6) % 3]);
                if (n.sqrMagnitude < 1e-8f) continue;
                float pa = 0, pb = 0;
                for (int k = 0; k < 3; k++) { pa += Math.Abs(Vector3.Dot(a.ax[k], n)) * a.h[k]; pb += Math.Abs(Vector3.Dot(b.ax[k], n)) * b.h[k]; }
                if (Math.Abs(Vector3.Dot(d, n)) > pa + pb + eps * n.magnitude) return false;
            }
            return true;
        }

        public bool Ray(Vector3 o, Vector3 dir, float max, out float t, out Vector3 n)
        {
            t = 0; n = Vector3.zero;
            if (Contains(o)) return false;
            if (!box)
            {
                Vector3 m = o - c;
                float b = Vector3.Dot(m, dir), cc = m.sqrMagnitude - r * r, disc = b * b - cc;
                if (disc < 0 || b > 0) return false;
                t = Math.Max(0, -b - (float)Math.Sqrt(disc));
                if (t > max) return false;
                n = (o + dir * t - c).normalized;
                return true;
            }
            Vector3 lo = Local(o);
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity; int axis = 0; float sign = 1;
            for (int i = 0; i < 3; i++)
            {
                float dd = Vector3.Dot(dir, ax[i]);
                if (Math.Abs(dd) < 1e-9f) { if (Math.Abs(lo[i]) > h[i]) return false; continue; }
                float t1 = (-h[i] - lo[i]) / dd, t2 = (h[i] - lo[i]) / dd;
                if (t1 > t2) { float x = t1; t1 = t2; t2 = x; }
                if (t1 > tmin) { tmin = t1; axis = i; sign = dd > 0 ? -1 : 1; }
                tmax = Math.Min(tmax, t2);
            }
            if (tmin > tmax || tmin < 0 || tmin > max) return false;
            t = tmin; n = ax[axis] * sign;
            return true;
        }
    }
}
