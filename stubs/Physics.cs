// Stand-in for the Unity engine's 2D physics. No motion is simulated: bodies keep the velocity and forces they
// are given, casts test the bounds of enabled colliders, and contacts are reported by the host (Engine.Touch).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum RigidbodyType2D { Dynamic, Kinematic, Static }
    public enum ForceMode2D { Force, Impulse }

    public class Rigidbody2D : Component
    {
        [SerializeField] Vector2 m_Velocity;
        [SerializeField] RigidbodyType2D m_BodyType;
        public float gravityScale = 1;
        public float mass = 1;

        public Vector2 velocity
        {
            get => m_Velocity;
            set => m_Velocity = m_BodyType == RigidbodyType2D.Static ? Vector2.zero : value;
        }

        public RigidbodyType2D bodyType
        {
            get => m_BodyType;
            set
            {
                m_BodyType = value;
                velocity = m_Velocity;
            }
        }

        // Only a dynamic body is moved by forces.
        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            if (m_BodyType != RigidbodyType2D.Dynamic) { return; }
            // Unlike Unity, which applies a force at the next physics step, this stub changes the
            // velocity at once: by force / mass, and for Force mode also times fixedDeltaTime.
            velocity += force / mass * (mode == ForceMode2D.Impulse ? 1 : Time.fixedDeltaTime);
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        protected virtual Vector2 Size => Vector2.zero;

        public Bounds bounds
        {
            get
            {
                Vector3 scale = transform.lossyScale;
                // The size is scaled but not rotated, unlike Unity's bounds, which enclose the
                // collider's rotated shape.
                return new Bounds(transform.TransformPoint(offset), new Vector3(Size.x * Math.Abs(scale.x), Size.y * Math.Abs(scale.y)));
            }
        }

        public Vector2 ClosestPoint(Vector2 position) => bounds.ClosestPoint(position);
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        protected override Vector2 Size => size;
    }

    /// <summary>
    /// This stub gives the collider no shape: its Size stays zero, so its bounds are a single
    /// point. Unity's composite collider has the merged shape of its parts.
    /// </summary>
    public class CompositeCollider2D : Collider2D { }

    public class PlatformEffector2D : Behaviour
    {
        public bool useOneWay = true;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public float distance;
    }

    public class Collision2D
    {
        public Collision2D(Collider2D collider) => this.collider = collider;
        public Collider2D collider { get; }
    }

    public static class Physics2D
    {
        static readonly HashSet<(Collider2D, Collider2D)> s_ignored = new HashSet<(Collider2D, Collider2D)>();

        public static void IgnoreCollision(Collider2D a, Collider2D b, bool ignore = true)
        {
            if (ignore) { s_ignored.Add((a, b)); s_ignored.Add((b, a)); }
            else { s_ignored.Remove((a, b)); s_ignored.Remove((b, a)); }
        }

        public static bool GetIgnoreCollision(Collider2D a, Collider2D b) => s_ignored.Contains((a, b));
        internal static void Reset() => s_ignored.Clear();

        public static RaycastHit2D CircleCast(Vector2 origin, float radius, Vector2 direction, float distance, int layerMask) =>
            CircleCastAll(origin, radius, direction, distance, layerMask).FirstOrDefault();

        // Sweeps the circle as a ray against each collider's bounds grown by the radius; nearest hit first.
        public static RaycastHit2D[] CircleCastAll(Vector2 origin, float radius, Vector2 direction, float distance, int layerMask)
        {
            Vector2 dir = direction.normalized;
            var hits = new List<RaycastHit2D>();
            foreach (Collider2D c in Object.FindObjectsOfType<Collider2D>())
            {
                if (!c.enabled || (layerMask & (1 << c.gameObject.layer)) == 0) { continue; }
                Bounds b = c.bounds;
                float enter = 0, exit = distance;
                if (Slab(origin.x, dir.x, b.min.x - radius, b.max.x + radius, ref enter, ref exit) &&
                    Slab(origin.y, dir.y, b.min.y - radius, b.max.y + radius, ref enter, ref exit))
                {
                    hits.Add(new RaycastHit2D { collider = c, distance = enter });
                }
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }

        static bool Slab(float start, float dir, float min, float max, ref float enter, ref float exit)
        {
            if (Math.Abs(dir) < 1e-6f) { return start >= min && start <= max; }
            float t0 = (min - start) / dir, t1 = (max - start) / dir;
            enter = Math.Max(enter, Math.Min(t0, t1));
            exit = Math.Min(exit, Math.Max(t0, t1));
            return enter <= exit;
        }
    }
}
