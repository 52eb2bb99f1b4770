// Stand-in for the Unity engine's physics: colliders, rigidbodies and the queries the scripts use.
// Nothing is simulated: the host sends OnTriggerEnter, OnTriggerExit and OnCollisionEnter, as the
// physics engine would, and the queries test the boxes of the active colliders.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Unity's physics in miniature: every collider is an axis-aligned box, and nothing is
    /// simulated.
    /// </summary>
    public enum ForceMode { Impulse }
    public enum QueryTriggerInteraction { UseGlobal, Ignore, Collide }

    public struct RaycastHit
    {
        public Vector3 point;
    }

    public struct Bounds
    {
        public Vector3 center, size;
        public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
        public Vector3 min => center - size / 2;
        public Vector3 max => center + size / 2;
    }

    public class Collider : Component
    {
        public bool isTrigger;
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);
        /// <summary>
        /// Unity's bounds follow the transform's rotation and scale, but this box ignores both.
        /// </summary>
        public override Bounds bounds => new Bounds(transform.position + center, size);
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic;
        public float mass = 1;

        /// <summary>
        /// Only velocity changes here. Unity also adds spin when the force acts away from the
        /// centre of mass.
        /// </summary>
        public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode) => velocity += force / mass;
    }

    public class Collision
    {
        public Collision(Collider collider) { this.collider = collider; }
        public Collider collider { get; }
        public Transform transform => collider.transform;
    }

    public static class Physics
    {
        static IEnumerable<Collider> Colliders(int layerMask) =>
            Engine.objects.Where(g => g.activeInHierarchy && (layerMask & 1 << g.layer) != 0).SelectMany(g => g.components.OfType<Collider>());

        /// <summary>The nearest box that the ray meets within maxDistance.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask, QueryTriggerInteraction queryTriggerInteraction)
        {
            hitInfo = default;
            direction = direction / direction.magnitude;
            float best = float.MaxValue;
            foreach (var c in Colliders(layerMask))
            {
                if (c.isTrigger && queryTriggerInteraction == QueryTriggerInteraction.Ignore)
                    continue;
                // The ray starts at distance zero, so a box that holds the origin is hit at the
                // origin. Unity's raycast does not detect a collider whose inside the origin lies
                // in.
                float near = 0, far = maxDistance;
                var b = c.bounds;
                for (int i = 0; i < 3 && near <= far; i++)
                {
                    if (Math.Abs(direction[i]) < 1e-6f)
                    {
                        if (origin[i] < b.min[i] || origin[i] > b.max[i])
                            near = float.MaxValue;
                        continue;
                    }
                    float t1 = (b.min[i] - origin[i]) / direction[i], t2 = (b.max[i] - origin[i]) / direction[i];
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (near <= far && near < best)
                    best = near;
            }
            if (best == float.MaxValue)
                return false;
            hitInfo.point = origin + direction * best;
            return true;
        }

        /// <summary>The colliders whose box meets the sphere.</summary>
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask) => Colliders(layerMask).Where(c =>
        {
            var b = c.bounds;
            var closest = new Vector3(Math.Clamp(position.x, b.min.x, b.max.x), Math.Clamp(position.y, b.min.y, b.max.y), Math.Clamp(position.z, b.min.z, b.max.z));
            return (closest - position).sqrMagnitude <= radius * radius;
        }).ToArray();
    }
}
