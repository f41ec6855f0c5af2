// Stand-in for UnityEngine's Camera: orthographic or perspective projection on a 1024 x 768 screen, following its transform.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Converts between world, viewport and screen points using the transform and a half height
    /// taken from orthographicSize or fieldOfView. main prefers a live camera tagged MainCamera,
    /// then one named so.
    /// </summary>
    public enum TransparencySortMode { Default = 0, Perspective = 1, Orthographic = 2 }

    public class Camera : Behaviour
    {
        public bool orthographic;
        public float orthographicSize = 5f, fieldOfView = 60f, nearClipPlane = 0.3f, farClipPlane = 1000f, depth;
        public TransparencySortMode transparencySortMode;

        /// <summary>
        /// The setter ignores its value, whereas Unity's setter overrides the screen ratio.
        /// </summary>
        public float aspect { get { return (float)Screen.width / Screen.height; } set { } }
        public int pixelWidth { get { return Screen.width; } }
        public int pixelHeight { get { return Screen.height; } }

        static IEnumerable<Camera> Live()
        {
            foreach (GameObject o in EngineHost.objects.ToArray())
                if (o.activeInHierarchy) foreach (Component c in o.comps.ToArray()) if (c is Camera && !c.destroyed && ((Camera)c).enabled) yield return (Camera)c;
        }

        public static Camera[] allCameras { get { return new List<Camera>(Live()).ToArray(); } }
        public static int allCamerasCount { get { return allCameras.Length; } }
        public static Camera main
        {
            get
            {
                Camera named = null;
                foreach (Camera c in Live()) { if (c.tag == "MainCamera") return c; if (named == null && c.name == "MainCamera") named = c; }
                return named;
            }
        }

        float HalfHeight(float z) { return orthographic ? orthographicSize : z * (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2); }

        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            float hh = HalfHeight(v.z);
            Vector3 l = new Vector3((v.x * 2 - 1) * hh * aspect, (v.y * 2 - 1) * hh, v.z);
            return transform.position + transform.rotation * l;
        }

        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            float hh = HalfHeight(l.z);
            if (hh == 0) hh = 1e-6f;
            return new Vector3(l.x / (hh * aspect) * 0.5f + 0.5f, l.y / hh * 0.5f + 0.5f, l.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 p) { return ViewportToWorldPoint(new Vector3(p.x / pixelWidth, p.y / pixelHeight, p.z)); }

        public Vector3 WorldToScreenPoint(Vector3 p) { Vector3 v = WorldToViewportPoint(p); return new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z); }

        public Ray ScreenPointToRay(Vector3 p)
        {
            Vector3 o = ScreenToWorldPoint(new Vector3(p.x, p.y, nearClipPlane));
            return new Ray(o, orthographic ? transform.forward : o - transform.position);
        }
    }
}
