// Stand-in for UnityEngine.Rigidbody (Unity 4 API): a body whose forces and velocities Physics integrates each fixed
// step (semi-implicit Euler, Unity's linear drag, constraints); no collision response.
using System;

namespace UnityEngine
{
    public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }

    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
        FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
        FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
    }

    public class Rigidbody : Component
    {
        public float mass = 1f;
        public float drag;
        public float angularDrag = 0.05f;
        public bool useGravity = true;
        public RigidbodyConstraints constraints;
        public float maxAngularVelocity = 7f;
        [SerializeField]
        bool kinematic;
        Vector3 linear, angular;
        // Pending changes for the next step: acceleration and velocity change, linear and angular.
        Vector3 accel, deltaV, angularAccel, deltaW;
        /// <summary>
        /// This flag is set only by Sleep(), so unlike a Unity body, which falls asleep by itself
        /// once it slows below its sleep threshold, a body here keeps stepping until Sleep is
        /// called.
        /// </summary>
        bool sleeping;

        internal override void Attached()
        {
            Physics.Track(this);
        }

        public Vector3 velocity
        {
            get { return linear; }
            set { linear = value; sleeping = false; }
        }

        public Vector3 angularVelocity
        {
            get { return angular; }
            set { angular = value; sleeping = false; }
        }

        public bool isKinematic
        {
            get { return kinematic; }
            set { kinematic = value; sleeping = false; }
        }

        /// <summary>
        /// This is read-only and reads the transform, whereas Unity's Rigidbody.position can also
        /// be set to move the body.
        /// </summary>
        public Vector3 position
        {
            get { return transform.position; }
        }

        public void AddForce(Vector3 force)
        {
            AddForce(force, ForceMode.Force);
        }

        public void AddForce(Vector3 force, ForceMode mode)
        {
            if (kinematic) return;
            sleeping = false;
            switch (mode)
            {
                case ForceMode.Force: accel += force / mass; break;
                case ForceMode.Acceleration: accel += force; break;
                case ForceMode.Impulse: deltaV += force / mass; break;
                default: deltaV += force; break;
            }
        }

        public void AddTorque(Vector3 torque)
        {
            AddTorque(torque, ForceMode.Force);
        }

        public void AddTorque(float x, float y, float z)
        {
            AddTorque(new Vector3(x, y, z), ForceMode.Force);
        }

        // Torque turns as on a solid sphere of the body's collider size (radius 0.5 without a collider).
        public void AddTorque(Vector3 torque, ForceMode mode)
        {
            if (kinematic) return;
            sleeping = false;
            Collider c = GetComponent<Collider>();
            // Unity turns torque through an inertia tensor worked out per axis from all of the
            // body's colliders, whereas here one scalar inertia, taken from the first collider
            // found, serves every axis.
            float r = c == null ? 0.5f : c is SphereCollider ? ((SphereCollider)c).WorldRadius : c.bounds.extents.magnitude / Mathf.Sqrt(3f);
            float inertia = Mathf.Max(0.4f * mass * r * r, 1e-6f);
            switch (mode)
            {
                case ForceMode.Force: angularAccel += torque / inertia; break;
                case ForceMode.Acceleration: angularAccel += torque; break;
                case ForceMode.Impulse: deltaW += torque / inertia; break;
                default: deltaW += torque; break;
            }
        }

        public void Sleep()
        {
            sleeping = true;
            linear = angular = Vector3.zero;
        }

        public void WakeUp()
        {
            sleeping = false;
        }

        public bool IsSleeping()
        {
            return sleeping;
        }

        // One fixed step of dt seconds.
        internal void Step(float dt)
        {
            Vector3 a = accel, dv = deltaV, aw = angularAccel, dw = deltaW;
            accel = deltaV = angularAccel = deltaW = Vector3.zero;
            if (kinematic || sleeping) return;
            linear += (a + (useGravity ? Physics.gravity : Vector3.zero)) * dt + dv;
            linear *= Mathf.Clamp01(1f - drag * dt);
            angular += aw * dt + dw;
            angular *= Mathf.Clamp01(1f - angularDrag * dt);
            if (angular.magnitude > maxAngularVelocity) angular = angular.normalized * maxAngularVelocity;
            RigidbodyConstraints c = constraints;
            if ((c & RigidbodyConstraints.FreezePositionX) != 0) linear.x = 0f;
            if ((c & RigidbodyConstraints.FreezePositionY) != 0) linear.y = 0f;
            if ((c & RigidbodyConstraints.FreezePositionZ) != 0) linear.z = 0f;
            if ((c & RigidbodyConstraints.FreezeRotationX) != 0) angular.x = 0f;
            if ((c & RigidbodyConstraints.FreezeRotationY) != 0) angular.y = 0f;
            if ((c & RigidbodyConstraints.FreezeRotationZ) != 0) angular.z = 0f;
            Transform t = transform;
            t.position += linear * dt;
            float turn = angular.magnitude * dt * Mathf.Rad2Deg;
            if (turn > 0f) t.rotation = Quaternion.AngleAxis(turn, angular.normalized) * t.rotation;
        }
    }
}
