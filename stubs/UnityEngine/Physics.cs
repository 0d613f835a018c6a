// Stand-in for the Unity engine's physics and navigation, plainly: spheres and boxes, forces
// without gravity, contact messages, sphere checks, raycasts and an agent that walks straight.
using System;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode
    {
        Force
    }

    public class Rigidbody : Component
    {
        // Horizontal velocity kept per step, standing in for ground friction.
        const float Friction = 0.9f;
        public Vector3 velocity;
        Vector3 force;

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) => this.force += force;

        void FixedUpdate()
        {
            // Force is added straight to velocity as an acceleration, as if mass were 1. The mode
            // argument is ignored. Unity divides by the body's mass.
            velocity += force * Time.deltaTime;
            force = Vector3.zero;
            velocity.x *= Friction;
            velocity.z *= Friction;
            transform.position += velocity * Time.deltaTime;
        }

        public override string ToString() => $"Rigidbody velocity {velocity}";
    }

    public abstract class Collider : Component
    {
        public bool isTrigger;
        public bool enabled = true;

        internal Rigidbody body => GetComponentInParents<Rigidbody>();
        internal GameObject owner => body != null ? body.gameObject : gameObject;

        T GetComponentInParents<T>() where T : Component
        {
            for (Transform t = transform; t != null; t = t.parent)
                if (t.GetComponent<T>() is T found) return found;
            return null;
        }

        /// <summary>Distance from a point to this collider, 0 inside it.</summary>
        internal abstract float Distance(Vector3 point);
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        internal override float Distance(Vector3 point) => Math.Max(0, (point - transform.position).magnitude - radius);
        public override string ToString() => $"SphereCollider r {radius}{(isTrigger ? " trigger" : "")}{(enabled ? "" : " off")}";
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = new Vector3(1, 1, 1);

        internal override float Distance(Vector3 point)
        {
            // The box is axis-aligned around the transform's position. Rotation is ignored here,
            // unlike Unity, where a box collider turns with its transform.
            Vector3 d = point - transform.position;
            return new Vector3(Math.Max(0, Math.Abs(d.x) - size.x / 2), Math.Max(0, Math.Abs(d.y) - size.y / 2), Math.Max(0, Math.Abs(d.z) - size.z / 2)).magnitude;
        }

        public override string ToString() => $"BoxCollider size {size}{(isTrigger ? " trigger" : "")}{(enabled ? "" : " off")}";
    }

    public class Collision
    {
        public GameObject gameObject { get; }
        internal Collision(GameObject gameObject) => this.gameObject = gameObject;
    }

    public static class Physics
    {
        internal static bool Overlap(Collider a, Collider b)
        {
            if (a is SphereCollider s) return b.Distance(s.transform.position) <= s.radius;
            if (b is SphereCollider) return Overlap(b, a);
            Vector3 d = a.transform.position - b.transform.position, x = ((BoxCollider)a).size, y = ((BoxCollider)b).size;
            return Math.Abs(d.x) <= (x.x + y.x) / 2 && Math.Abs(d.y) <= (x.y + y.y) / 2 && Math.Abs(d.z) <= (x.z + y.z) / 2;
        }

        static Collider[] In(LayerMask mask) =>
            Host.Live().Where(g => (mask.value & (1 << g.layer)) != 0).SelectMany(g => g.components).OfType<Collider>().Where(c => c.enabled).ToArray();

        public static bool CheckSphere(Vector3 position, float radius, LayerMask layerMask) =>
            In(layerMask).Any(c => c.Distance(position) <= radius);

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, LayerMask layerMask)
        {
            // Marches along the ray by the distance to the nearest collider, which never steps past one.
            Collider[] colliders = In(layerMask);
            for (float t = 0; t <= maxDistance && colliders.Length > 0;)
            {
                float d = colliders.Min(c => c.Distance(origin + direction.normalized * t));
                // A ray that starts inside a collider sees distance 0 and returns true at once.
                // Unity's Raycast does not detect colliders that contain the origin.
                if (d < 1e-3f) return true;
                t += d;
            }
            return false;
        }
    }
}

namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        Vector3? destination;

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            // Any point is accepted, with no path check. Unity returns false when the destination
            // cannot be requested.
            return true;
        }

        void FixedUpdate()
        {
            if (destination is Vector3 target)
                transform.position = Vector3.MoveTowards(transform.position, target, speed * Time.deltaTime);
        }

        public override string ToString() => $"NavMeshAgent{(enabled ? "" : " off")} to {destination}";
    }
}
