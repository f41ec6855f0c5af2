// Stand-in for UnityEngine's Transform: a parent/child tree with local TRS and world conversions.
using System.Collections;
using System.Collections.Generic;
namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform parentRaw;
        internal List<Transform> children = new List<Transform>();
        Vector3 lp, ls = Vector3.one;
        Quaternion lr = Quaternion.identity;

        internal void SetLocal(Vector3 p, Quaternion r, Vector3 s) { lp = p; lr = r; ls = s; }
        public Vector3 localPosition { get { return lp; } set { lp = value; } }
        public Quaternion localRotation { get { return lr; } set { lr = Quaternion.Normalize(value); } }
        public Vector3 localScale { get { return ls; } set { ls = value; } }
        public Vector3 localEulerAngles { get { return lr.eulerAngles; } set { lr = Quaternion.Euler(value); } }
        public Vector3 position
        {
            get { return (object)parentRaw == null ? lp : parentRaw.TransformPoint(lp); }
            set { lp = (object)parentRaw == null ? value : parentRaw.InverseTransformPoint(value); }
        }
        public Quaternion rotation
        {
            get { return (object)parentRaw == null ? lr : parentRaw.rotation * lr; }
            set { lr = Quaternion.Normalize((object)parentRaw == null ? value : Quaternion.Inverse(parentRaw.rotation) * value); }
        }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        /// <summary>
        /// This multiplies the scales per axis and ignores rotation, while Unity takes lossyScale
        /// from the world matrix, which differs under rotated, non-uniformly scaled parents.
        /// </summary>
        public Vector3 lossyScale { get { return (object)parentRaw == null ? ls : Vector3.Scale(parentRaw.lossyScale, ls); } }
        public Vector3 up { get { return rotation * Vector3.up; } set { rotation = Quaternion.FromToRotation(Vector3.up, value); } }
        public Vector3 right { get { return rotation * Vector3.right; } set { rotation = Quaternion.FromToRotation(Vector3.right, value); } }
        public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 v = lp + lr * Vector3.Scale(ls, p);
            return (object)parentRaw == null ? v : parentRaw.TransformPoint(v);
        }
        public Vector3 TransformPoint(float x, float y, float z) { return TransformPoint(new Vector3(x, y, z)); }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            if ((object)parentRaw != null) p = parentRaw.InverseTransformPoint(p);
            Vector3 v = Quaternion.Inverse(lr) * (p - lp);
            return new Vector3(ls.x == 0 ? 0 : v.x / ls.x, ls.y == 0 ? 0 : v.y / ls.y, ls.z == 0 ? 0 : v.z / ls.z);
        }
        public Vector3 InverseTransformPoint(float x, float y, float z) { return InverseTransformPoint(new Vector3(x, y, z)); }
        public Vector3 TransformDirection(Vector3 d) { return rotation * d; }
        public Vector3 TransformDirection(float x, float y, float z) { return rotation * new Vector3(x, y, z); }
        public Vector3 InverseTransformDirection(Vector3 d) { return Quaternion.Inverse(rotation) * d; }
        public Vector3 InverseTransformDirection(float x, float y, float z) { return InverseTransformDirection(new Vector3(x, y, z)); }

        public void Translate(Vector3 v) { Translate(v, Space.Self); }
        public void Translate(Vector3 v, Space s) { position += s == Space.World ? v : TransformDirection(v); }
        public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z), Space.Self); }
        public void Translate(float x, float y, float z, Space s) { Translate(new Vector3(x, y, z), s); }
        public void Translate(Vector3 v, Transform relativeTo) { position += (object)relativeTo == null ? v : relativeTo.TransformDirection(v); }
        public void Rotate(Vector3 e) { Rotate(e, Space.Self); }
        public void Rotate(Vector3 e, Space s)
        {
            Quaternion q = Quaternion.Euler(e);
            if (s == Space.Self) localRotation = lr * q; else rotation = q * rotation;
        }
        public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z), Space.Self); }
        public void Rotate(float x, float y, float z, Space s) { Rotate(new Vector3(x, y, z), s); }
        public void Rotate(Vector3 axis, float angle) { Rotate(axis, angle, Space.Self); }
        public void Rotate(Vector3 axis, float angle, Space s)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            if (s == Space.Self) localRotation = lr * q; else rotation = q * rotation;
        }
        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }

        public Transform parent { get { return parentRaw; } set { SetParent(value, true); } }
        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if ((object)p == (object)parentRaw) return;
            for (Transform t = p; (object)t != null; t = t.parentRaw) if (t == this) return;
            Vector3 wp = position, ws = lossyScale; Quaternion wr = rotation;
            EngineHost.ChangeActivity(go, () =>
            {
                if ((object)parentRaw != null) parentRaw.children.RemoveAll(x => (object)x == this);
                parentRaw = p;
                if ((object)p != null) p.children.Add(this);
            });
            if (worldPositionStays)
            {
                position = wp; rotation = wr;
                Vector3 s = (object)p == null ? Vector3.one : p.lossyScale;
                ls = new Vector3(s.x == 0 ? ws.x : ws.x / s.x, s.y == 0 ? ws.y : ws.y / s.y, s.z == 0 ? ws.z : ws.z / s.z);
            }
        }
        public Transform root { get { Transform t = this; while ((object)t.parentRaw != null) t = t.parentRaw; return t; } }
        public int childCount { get { return children.Count; } }
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                Transform n = null;
                foreach (Transform c in t.children) if (c.go.name == part && !c.destroyed) { n = c; break; }
                if ((object)n == null) return null;
                t = n;
            }
            return t;
        }
        public Transform FindChild(string path) { return Find(path); }
        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
    }
}
