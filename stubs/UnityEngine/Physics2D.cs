// Stand-in for the Unity engine (UnityEngine): 2D physics with axis-aligned boxes (triggers, Raycast/BoxCast, OnMouseDown).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum RigidbodyType2D { Dynamic = 0, Kinematic = 1, Static = 2 }

    public class Rigidbody2D : Component
    {
        /// <summary>
        /// Only the body type is kept: a Rigidbody2D here has no velocity or gravity and never
        /// moves its object, unlike Unity's.
        /// </summary>
        [field: SerializeField] public RigidbodyType2D bodyType { get; set; }
    }

    public class Collider2D : Behaviour
    {
        [field: SerializeField] public bool isTrigger { get; set; }
        [field: SerializeField] public Vector2 offset { get; set; }

        internal Vector2 WorldCenter
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return (Vector2)transform.position + new Vector2(offset.x * s.x, offset.y * s.y);
            }
        }

        // Half extents of the axis-aligned box in world units.
        internal virtual Vector2 HalfSize => Vector2.zero;

        internal bool Contains(Vector2 point)
        {
            Vector2 c = WorldCenter, h = HalfSize;
            return Math.Abs(point.x - c.x) <= h.x && Math.Abs(point.y - c.y) <= h.y;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        [field: SerializeField] public Vector2 size { get; set; } = Vector2.one;

        /// <summary>
        /// The box ignores the transform's rotation, unlike a Unity BoxCollider2D, which turns with
        /// its object.
        /// </summary>
        internal override Vector2 HalfSize
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return new Vector2(Math.Abs(size.x * s.x) / 2f, Math.Abs(size.y * s.y) / 2f);
            }
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Vector2 point { get; internal set; }
        public float distance { get; internal set; }

        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class Physics2D
    {
        private static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        internal static void ResetState() => touching.Clear();

        // Enabled colliders on active objects.
        private static List<Collider2D> Colliders()
        {
            var list = new List<Collider2D>();
            foreach (GameObject go in Engine.LiveObjects())
                if (go.activeInHierarchy)
                    foreach (Component c in go.components)
                        if (c is Collider2D col && col.enabled) list.Add(col);
            return list;
        }

        private static bool Overlap(Collider2D a, Collider2D b)
        {
            Vector2 ca = a.WorldCenter, cb = b.WorldCenter, ha = a.HalfSize, hb = b.HalfSize;
            return Math.Abs(ca.x - cb.x) <= ha.x + hb.x && Math.Abs(ca.y - cb.y) <= ha.y + hb.y;
        }

        // Trigger enter/stay/exit for each pair of overlapping colliders where at least one is a trigger;
        // a pair ends (exit) when they part or one is disabled, deactivated or destroyed.
        internal static void Step()
        {
            List<Collider2D> cols = Colliders();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                {
                    Collider2D a = cols[i], b = cols[j];
                    // Trigger messages here need no Rigidbody2D in the pair, unlike Unity, where
                    // two colliders without one send none; pairs with no trigger are skipped, so
                    // OnCollisionEnter2D and the other collision messages are never sent.
                    if (a.gameObject == b.gameObject || !(a.isTrigger || b.isTrigger)) continue;
                    if (Overlap(a, b)) now.Add(a.GetInstanceID() < b.GetInstanceID() ? (a, b) : (b, a));
                }
            var previous = touching;
            touching = now;
            foreach (var (a, b) in previous)
                if (!now.Contains((a, b))) Send(a, b, "OnTriggerExit2D");
            foreach (var (a, b) in now)
                Send(a, b, previous.Contains((a, b)) ? "OnTriggerStay2D" : "OnTriggerEnter2D");
        }

        private static void Send(Collider2D a, Collider2D b, string message)
        {
            Engine.SendToObject(a.gameObject, message, b);
            Engine.SendToObject(b.gameObject, message, a);
        }

        // A mouse press on a collider: OnMouseDown to the nearest (lowest z) object under the pointer.
        internal static void SendMouseDown()
        {
            if (!Input.GetMouseButtonDown(0)) return;
            Camera cam = Camera.main;
            if (cam == null) return;
            Vector2 p = cam.ScreenToWorldPoint(Input.mousePosition);
            Collider2D hit = Colliders().Where(c => c.Contains(p)).OrderBy(c => c.transform.position.z).FirstOrDefault();
            if (hit != null) Engine.SendToObject(hit.gameObject, "OnMouseDown");
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask) => Cast(origin, Vector2.zero, direction, distance, layerMask);

        /// <summary>
        /// The angle argument is ignored, so the box never turns, unlike Unity's BoxCast.
        /// </summary>
        public static RaycastHit2D BoxCast(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance, int layerMask) => Cast(origin, size / 2f, direction, distance, layerMask);

        // Sweeps a box of half size `half` (zero for a ray) along the direction; the nearest collider hit wins.
        private static RaycastHit2D Cast(Vector2 origin, Vector2 half, Vector2 direction, float distance, int layerMask)
        {
            Vector2 dir = direction.normalized;
            RaycastHit2D best = default;
            float bestT = float.PositiveInfinity;
            foreach (Collider2D c in Colliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                Vector2 center = c.WorldCenter, h = c.HalfSize + half;
                float tMin = 0f, tMax = distance;
                if (!Slab(origin.x, dir.x, center.x - h.x, center.x + h.x, ref tMin, ref tMax)) continue;
                if (!Slab(origin.y, dir.y, center.y - h.y, center.y + h.y, ref tMin, ref tMax)) continue;
                if (tMin < bestT)
                {
                    bestT = tMin;
                    best = new RaycastHit2D { collider = c, distance = tMin, point = origin + dir * tMin };
                }
            }
            return best;
        }

        private static bool Slab(float origin, float dir, float min, float max, ref float tMin, ref float tMax)
        {
            if (Math.Abs(dir) < 1e-8f) return origin >= min && origin <= max;
            float t1 = (min - origin) / dir, t2 = (max - origin) / dir;
            if (t1 > t2) (t1, t2) = (t2, t1);
            tMin = Math.Max(tMin, t1);
            tMax = Math.Min(tMax, t2);
            return tMin <= tMax;
        }
    }
}
