// Stand-in for UnityEngine's Rigidbody (moved by its velocities in Physics.Simulate, no solver) and HingeJoint (kept, no effect).
using System;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public float drag, angularDrag = 0.05f, mass = 1f, maxAngularVelocity = 7f;
        public bool isKinematic, useGravity = true, freezeRotation;

        /// <summary>
        /// Writes the Transform at once here; in Unity, setting Rigidbody.position moves the
        /// Transform only after the next physics step.
        /// </summary>
        public Vector3 position { get { return transform.position; } set { transform.position = value; } }
        public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }

        public void AddForce(Vector3 f) { AddForce(f, ForceMode.Force); }
        public void AddForce(float x, float y, float z) { AddForce(new Vector3(x, y, z), ForceMode.Force); }
        /// <summary>
        /// Velocity changes at once here; Unity collects the force and applies it during the next
        /// physics step.
        /// </summary>
        public void AddForce(Vector3 f, ForceMode mode) { if (!isKinematic) velocity += Delta(f, mode); }
        public void AddTorque(Vector3 t) { AddTorque(t, ForceMode.Force); }
        public void AddTorque(Vector3 t, ForceMode mode) { if (!isKinematic && !freezeRotation) angularVelocity += Delta(t, mode); }

        Vector3 Delta(Vector3 f, ForceMode mode)
        {
            float m = mode == ForceMode.Force || mode == ForceMode.Impulse ? Math.Max(mass, 1e-7f) : 1f;
            float dt = mode == ForceMode.Force || mode == ForceMode.Acceleration ? Time.fixedDeltaTime : 1f;
            return f * (dt / m);
        }

        /// <summary>
        /// Both do nothing here; Unity puts the body to sleep or wakes it.
        /// </summary>
        public void Sleep() { }
        public void WakeUp() { }

        internal void Step(float dt)
        {
            if (freezeRotation) angularVelocity = Vector3.zero;
            if (angularVelocity.sqrMagnitude > maxAngularVelocity * maxAngularVelocity) angularVelocity = angularVelocity.normalized * maxAngularVelocity;
            velocity *= Mathf.Clamp01(1f - drag * dt);
            angularVelocity *= Mathf.Clamp01(1f - angularDrag * dt);
            Transform t = transform;
            float w = angularVelocity.magnitude;
            if (w > 0) t.rotation = Quaternion.AngleAxis(w * dt * Mathf.Rad2Deg, angularVelocity / w) * t.rotation;
            if (velocity.sqrMagnitude > 0) t.position += velocity * dt;
        }
    }

    public class Joint : Component
    {
        public Rigidbody connectedBody;
        public Vector3 anchor, axis = Vector3.right;
    }

    public class HingeJoint : Joint { }
}
