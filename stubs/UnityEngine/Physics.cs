// Stand-in for Unity's physics step and queries (UnityEngine.Physics). Unity cannot be had here;
// this plain step moves non-kinematic rigidbodies by their velocity (gravity when useGravity, and
// drag), rests them on non-trigger colliders tagged Ground, stops them sideways at other solid
// colliders that have no rigidbody (walls, nets), and sends the trigger and collision messages the
// scripts react to. Shapes are their world bounds; moving bodies do not push each other.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Shapes are their world bounds, so a rotated or round collider touches and is hit wherever
    /// its axis-aligned box reaches.
    /// </summary>
    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        /// <summary>Friction of a body resting on the floor (Unity's default material).</summary>
        public static float floorFriction = 0.6f;
        const float Touch = 0.01f;

        static readonly HashSet<(Collider, Collider)> triggers = new HashSet<(Collider, Collider)>();
        static readonly HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

        static Physics() { Engine.Resetting += () => { triggers.Clear(); contacts.Clear(); }; }

        static List<Collider> Colliders()
        {
            var list = new List<Collider>();
            foreach (GameObject go in Engine.SceneObjects())
                if (go.activeInHierarchy)
                    foreach (Component c in go.components)
                        if (c is Collider col && !col.destroyed && col.enabled) list.Add(col);
            return list;
        }

        /// <summary>One step: move the bodies, then send trigger and collision messages. The host runs it each frame before Update.</summary>
        public static void Step()
        {
            float dt = Time.deltaTime;
            List<Collider> all = Colliders();
            var bodyOf = new Dictionary<Collider, Rigidbody>();
            foreach (Collider c in all) bodyOf[c] = c.attachedRigidbody;
            var floors = new List<Bounds>();
            var walls = new List<Bounds>();
            var solids = new Dictionary<Rigidbody, List<Collider>>();
            foreach (Collider c in all)
            {
                if (c.isTrigger) continue;
                Rigidbody rb = bodyOf[c];
                if (c.gameObject.CompareTag("Ground")) floors.Add(c.bounds);
                else if (rb == null) walls.Add(c.bounds);
                else
                {
                    if (!solids.TryGetValue(rb, out var own)) solids[rb] = own = new List<Collider>();
                    own.Add(c);
                }
            }

            var before = new Dictionary<Rigidbody, Vector3>();
            foreach (GameObject go in Engine.SceneObjects())
            {
                if (!go.activeInHierarchy) continue;
                Rigidbody rb = go.GetComponent<Rigidbody>();
                if (rb == null) continue;
                before[rb] = rb.velocity;
                if (rb.isKinematic || dt <= 0f) continue;
                Vector3 v = rb.velocity;
                if (rb.useGravity) v += gravity * dt;
                v *= Mathf.Clamp01(1f - rb.drag * dt);
                rb.transform.position += v * dt;
                solids.TryGetValue(rb, out var own);
                own = own ?? new List<Collider>();

                // Rest on the highest floor under any of the body's own solid colliders.
                float lift = float.MinValue;
                foreach (Collider c in own)
                {
                    Bounds b = c.bounds;
                    foreach (Bounds fb in floors)
                    {
                        if (b.max.x < fb.min.x || b.min.x > fb.max.x || b.max.z < fb.min.z || b.min.z > fb.max.z) continue;
                        if (b.center.y < fb.center.y) continue;
                        lift = Mathf.Max(lift, fb.max.y - b.min.y);
                    }
                }
                if (lift > -Touch)
                {
                    if (lift > 0f) rb.transform.position += new Vector3(0, lift, 0);
                    if (v.y < 0f) v = new Vector3(v.x, 0, v.z);
                    Vector3 flat = new Vector3(v.x, 0, v.z);
                    float slow = floorFriction * gravity.magnitude * dt;
                    flat = flat.magnitude <= slow ? Vector3.zero : flat - flat.normalized * slow;
                    v = new Vector3(flat.x, v.y, flat.z);
                }
                rb.velocity = Wall(rb, own, walls, v);
            }

            var bounds = new Bounds[all.Count];
            for (int i = 0; i < all.Count; i++) { bounds[i] = all[i].bounds; bounds[i].Expand(Touch); }
            var nowTriggers = new HashSet<(Collider, Collider)>();
            var nowContacts = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    Rigidbody ra = bodyOf[a], rbb = bodyOf[b];
                    if (ra == rbb) continue;
                    bool trigger = a.isTrigger || b.isTrigger;
                    // Trigger pairs are kept even when neither collider has a rigidbody, unlike
                    // Unity, which sends trigger messages only when one side has a rigidbody.
                    if (!trigger && (ra == null || ra.isKinematic) && (rbb == null || rbb.isKinematic)) continue;
                    if (!bounds[i].Intersects(bounds[j])) continue;
                    (trigger ? nowTriggers : nowContacts).Add((a, b));
                }

            foreach (var p in nowTriggers.ToList())
                Pair(p, triggers.Contains(p) ? "OnTriggerStay" : "OnTriggerEnter", null);
            foreach (var p in triggers.Where(p => !nowTriggers.Contains(p)).ToList())
                if (Live(p)) Pair(p, "OnTriggerExit", null);
            // Only enter and exit are sent for collisions; this stub sends no OnCollisionStay,
            // which Unity sends on each step while in contact.
            foreach (var p in nowContacts.Where(p => !contacts.Contains(p)).ToList())
                Pair(p, "OnCollisionEnter", before);
            foreach (var p in contacts.Where(p => !nowContacts.Contains(p)).ToList())
                if (Live(p)) Pair(p, "OnCollisionExit", before);

            triggers.Clear(); triggers.UnionWith(nowTriggers);
            contacts.Clear(); contacts.UnionWith(nowContacts);
        }

        // Pushes the body out of a wall it went into, sideways along the shallower axis, and stops that motion.
        static Vector3 Wall(Rigidbody rb, List<Collider> own, List<Bounds> walls, Vector3 v)
        {
            foreach (Collider c in own)
            {
                foreach (Bounds wb in walls)
                {
                    Bounds b = c.bounds;
                    if (!b.Intersects(wb) || b.max.y - wb.min.y < Touch || wb.max.y - b.min.y < Touch) continue;
                    float dx = b.center.x < wb.center.x ? wb.min.x - b.max.x : wb.max.x - b.min.x;
                    float dz = b.center.z < wb.center.z ? wb.min.z - b.max.z : wb.max.z - b.min.z;
                    if (Mathf.Abs(dx) <= Mathf.Abs(dz))
                    {
                        rb.transform.position += new Vector3(dx, 0, 0);
                        if (v.x * dx < 0) v = new Vector3(0, v.y, v.z);
                    }
                    else
                    {
                        rb.transform.position += new Vector3(0, 0, dz);
                        if (v.z * dz < 0) v = new Vector3(v.x, v.y, 0);
                    }
                }
            }
            return v;
        }

        static bool Live((Collider a, Collider b) p) { return p.a != null && p.b != null; }

        static void Pair((Collider a, Collider b) p, string message, Dictionary<Rigidbody, Vector3> velocities)
        {
            Send(p.a, p.b, message, velocities);
            Send(p.b, p.a, message, velocities);
        }

        // The message goes to the behaviours on the collider's object and on its rigidbody's object.
        static void Send(Collider self, Collider other, string message, Dictionary<Rigidbody, Vector3> velocities)
        {
            if (self == null || other == null) return;
            object arg = other;
            if (velocities != null)
                arg = new Collision(other, Velocity(other.attachedRigidbody, velocities) - Velocity(self.attachedRigidbody, velocities));
            var targets = new List<GameObject> { self.gameObject };
            Rigidbody rb = self.attachedRigidbody;
            if (rb != null && rb.gameObject != self.gameObject) targets.Add(rb.gameObject);
            foreach (GameObject go in targets)
                foreach (MonoBehaviour m in go.GetComponents<MonoBehaviour>())
                    if (m != null && other != null) Engine.SendMessage(m, message, arg);
        }

        static Vector3 Velocity(Rigidbody rb, Dictionary<Rigidbody, Vector3> velocities)
        {
            if (rb == null) return Vector3.zero;
            return velocities.TryGetValue(rb, out Vector3 v) ? v : rb.velocity;
        }

        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance)
        {
            return RaycastAll(origin, direction, maxDistance, ~0);
        }

        /// <summary>Every enabled collider whose world bounds the ray passes through, nearest first.</summary>
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
        {
            Vector3 d = direction.normalized;
            var hits = new List<RaycastHit>();
            foreach (Collider c in Colliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                float? t = Enter(c.bounds, origin, d);
                if (t.HasValue && t.Value <= maxDistance)
                    hits.Add(new RaycastHit { collider = c, distance = t.Value, point = origin + d * t.Value });
            }
            // Hits come nearest first, unlike Unity, whose RaycastAll gives them in no set order.
            return hits.OrderBy(h => h.distance).ToArray();
        }

        // Slab test: the distance along the ray where it enters the box (0 when it starts inside).
        static float? Enter(Bounds b, Vector3 o, Vector3 d)
        {
            float near = 0f, far = float.PositiveInfinity;
            for (int axis = 0; axis < 3; axis++)
            {
                float oa = o[axis], da = d[axis], min = b.min[axis], max = b.max[axis];
                if (Mathf.Abs(da) < 1e-8f)
                {
                    if (oa < min || oa > max) return null;
                    continue;
                }
                float t1 = (min - oa) / da, t2 = (max - oa) / da;
                if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
                near = Mathf.Max(near, t1);
                far = Mathf.Min(far, t2);
                if (near > far) return null;
            }
            // A ray that starts inside a box hits it at distance 0 here, unlike Unity, which does
            // not report colliders the ray starts inside.
            return near;
        }
    }
}
