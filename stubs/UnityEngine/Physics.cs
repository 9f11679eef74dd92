// Stand-in for the Unity engine (UnityEngine): plain physics (Rigidbody, ground-plane Raycast, colliders, collisions).
namespace UnityEngine {
    public enum ForceMode { Force, Impulse, Acceleration, VelocityChange }

    public class Rigidbody : Component {
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public float mass { get; set; } = 1;
        public float maxAngularVelocity { get; set; } = 7;
        public Vector3 centerOfMass { get; set; }

        Vector3 Change(Vector3 v, ForceMode mode) => mode switch {
            ForceMode.Force => v / mass * Time.fixedDeltaTime,
            ForceMode.Impulse => v / mass,
            ForceMode.Acceleration => v * Time.fixedDeltaTime,
            _ => v
        };

        public void AddForce(Vector3 force, ForceMode mode) => velocity += Change(force, mode);

        public void AddTorque(Vector3 torque, ForceMode mode) {
            var w = angularVelocity + Change(torque, mode);
            float m = w.magnitude;
            angularVelocity = m > maxAngularVelocity ? w * (maxAngularVelocity / m) : w;
        }

        /// <summary>
        /// Uses world axes in this stub, unlike Unity, which reads the torque in the body's local
        /// axes.
        /// </summary>
        public void AddRelativeTorque(Vector3 torque, ForceMode mode) => AddTorque(torque, mode);
    }

    public struct RaycastHit {
        public float distance;
    }

    public static class Physics {
        /// <summary>
        /// Meets only a ground plane at y 0 and ignores every collider, unlike Unity, which tests
        /// the scene's colliders.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit) {
            hit = default;
            float len = direction.magnitude;
            if (len == 0) return false;
            var d = direction / len;
            if (origin.y < 0 || d.y >= 0) return false;
            hit.distance = origin.y / -d.y;
            return true;
        }
    }

    public class Collider : Component {
        public bool enabled { get; set; } = true;
    }
    public class BoxCollider : Collider { }
    public class WheelCollider : Collider { }

    public struct ContactPoint {
        public Collider thisCollider { get; set; }
        public Collider otherCollider { get; set; }
    }

    public class Collision {
        public ContactPoint[] contacts { get; set; }
        public Vector3 relativeVelocity { get; set; }
    }
}
