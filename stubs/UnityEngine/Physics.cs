// Stand-in for UnityEngine.Physics: raycasts against box colliders and trigger events when two
// boxes start to overlap (one a trigger, one with a Rigidbody, as the engine requires). Boxes are
// compared by their world-space bounds; nothing is simulated beyond that.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Physics
    {
        static readonly HashSet<long> touching = new HashSet<long>();

        /// <summary>
        /// The default mask of -1 takes every layer, Ignore Raycast included; Unity's default,
        /// Physics.DefaultRaycastLayers, leaves that layer out.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = -1)
        {
            hitInfo = new RaycastHit();
            bool found = false;
            foreach (Collider c in Engine.colliders.ToArray())
            {
                if (!c.IsLive() || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                if (c.Intersect(ray, out float distance) && distance <= maxDistance && (!found || distance < hitInfo.distance))
                {
                    found = true;
                    hitInfo = new RaycastHit { point = ray.GetPoint(distance), distance = distance, collider = c };
                }
            }
            return found;
        }

        internal static void Simulate()
        {
            List<Collider> live = Engine.colliders.FindAll(c => c.IsLive());
            Dictionary<Collider, Bounds> bounds = new Dictionary<Collider, Bounds>();
            foreach (Collider c in live) bounds[c] = c.WorldBounds();
            HashSet<long> now = new HashSet<long>();
            foreach (Collider t in live)
            {
                if (!t.isTrigger) continue;
                foreach (Collider c in live)
                {
                    if (c == t || (c.isTrigger && c.GetInstanceID() < t.GetInstanceID())) continue;
                    if (c.attachedRigidbody == null && t.attachedRigidbody == null) continue;
                    if (!bounds[t].Intersects(bounds[c])) continue;
                    long key = Key(t, c);
                    now.Add(key);
                    if (touching.Contains(key)) continue;
                    // Only OnTriggerEnter is sent; Unity also sends OnTriggerStay while colliders
                    // overlap and OnTriggerExit when they part.
                    t.gameObject.SendMessage("OnTriggerEnter", c, SendMessageOptions.DontRequireReceiver);
                    c.gameObject.SendMessage("OnTriggerEnter", t, SendMessageOptions.DontRequireReceiver);
                }
            }
            touching.Clear();
            touching.UnionWith(now);
        }

        static long Key(Collider a, Collider b)
        {
            long x = a.GetInstanceID(), y = b.GetInstanceID();
            return x < y ? (x << 32) | y : (y << 32) | x;
        }
    }
}
