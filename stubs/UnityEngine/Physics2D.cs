// Stand-in for the Unity engine: no rendering, no sound output, input from the host.
// 2D physics: colliders are their axis-aligned bounds; there are no forces.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        public abstract Bounds bounds { get; }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(1, 1);
        public Vector2 offset { get; set; }

        public override Bounds bounds
        {
            get
            {
                // Rotation is ignored here, unlike Unity, whose bounds enclose the rotated box.
                Vector3 s = transform.lossyScale;
                Vector3 c = transform.position + new Vector3(offset.x * s.x, offset.y * s.y, 0);
                return new Bounds(new Vector3(c.x, c.y, 0), new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), 0));
            }
        }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 position { get { return transform.position; } }

        /// <summary>
        /// Moves the transform at once, unlike Unity, which moves the body in the next physics
        /// step.
        /// </summary>
        public void MovePosition(Vector2 p) { transform.position = new Vector3(p.x, p.y, transform.position.z); }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public float distance { get; internal set; }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
        public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
    }

    public static class Physics2D
    {
        /// <summary>
        /// A mask of -1 takes every layer here, unlike Unity, whose default skips the Ignore
        /// Raycast layer.
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask = -1)
        {
            RaycastHit2D[] hits = RaycastAll(origin, direction, distance, layerMask);
            return hits.Length > 0 ? hits[0] : new RaycastHit2D();
        }

        /// <summary>Hits ordered by distance. A zero direction gives the colliders at the origin.</summary>
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = -1)
        {
            var hits = new List<RaycastHit2D>();
            Vector2 d = direction.normalized;
            foreach (Collider2D c in Object.FindObjectsOfType<Collider2D>())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                float t = Enter(c.bounds, origin, d);
                if (t >= 0 && t <= distance) hits.Add(new RaycastHit2D { collider = c, distance = t });
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }

        // Distance along the ray to where it enters the box (0 inside), or -1.
        static float Enter(Bounds b, Vector2 o, Vector2 d)
        {
            float tmin = 0, tmax = float.PositiveInfinity;
            float[] oo = { o.x, o.y }, dd = { d.x, d.y }, mn = { b.min.x, b.min.y }, mx = { b.max.x, b.max.y };
            for (int i = 0; i < 2; i++)
            {
                if (dd[i] == 0)
                {
                    if (oo[i] < mn[i] || oo[i] > mx[i]) return -1;
                    continue;
                }
                float t1 = (mn[i] - oo[i]) / dd[i], t2 = (mx[i] - oo[i]) / dd[i];
                tmin = Math.Max(tmin, Math.Min(t1, t2));
                tmax = Math.Min(tmax, Math.Max(t1, t2));
            }
            return tmin <= tmax ? tmin : -1;
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius)
        {
            var found = new List<Collider2D>();
            foreach (Collider2D c in Object.FindObjectsOfType<Collider2D>())
            {
                Bounds b = c.bounds;
                float dx = Math.Max(b.min.x - point.x, Math.Max(0, point.x - b.max.x));
                float dy = Math.Max(b.min.y - point.y, Math.Max(0, point.y - b.max.y));
                if (dx * dx + dy * dy <= radius * radius) found.Add(c);
            }
            return found.ToArray();
        }

        internal static readonly HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        /// <summary>Raises OnTriggerEnter2D when a collider with a Rigidbody2D starts to overlap a trigger.</summary>
        internal static void Step()
        {
            Collider2D[] all = Object.FindObjectsOfType<Collider2D>();
            var now = new HashSet<(Collider2D, Collider2D)>();
            foreach (Collider2D trigger in all)
            {
                if (!trigger.isTrigger) continue;
                foreach (Collider2D other in all)
                {
                    // A trigger message may have destroyed either one.
                    if (trigger.destroyed || other.destroyed || other.gameObject == trigger.gameObject || other.GetComponent<Rigidbody2D>() == null) continue;
                    Bounds a = trigger.bounds, b = other.bounds;
                    // Strict overlap: colliders that only touch do not enter.
                    if (a.min.x >= b.max.x || b.min.x >= a.max.x || a.min.y >= b.max.y || b.min.y >= a.max.y) continue;
                    now.Add((trigger, other));
                    if (touching.Contains((trigger, other))) continue;
                    Engine.SendMessage(trigger.gameObject, "OnTriggerEnter2D", other);
                    Engine.SendMessage(other.gameObject, "OnTriggerEnter2D", trigger);
                }
            }
            // Unlike Unity, no OnTriggerStay2D or OnTriggerExit2D is ever sent.
            touching.Clear();
            touching.UnionWith(now);
        }
    }
}
