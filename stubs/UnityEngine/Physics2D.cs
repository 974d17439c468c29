// Stand-in for Unity's 2D physics, kept plain: BoxCollider2D is an axis-aligned box (size, offset,
// scaled by the absolute lossy scale); each fixed step Dynamic bodies get gravity and move by their
// velocity, Kinematic ones move by their velocity, Static ones stay; a Dynamic body is pushed out of
// non-trigger colliders along the smaller overlap axis with that velocity component zeroed, and one
// resting on a Kinematic body is carried along by its horizontal velocity (in place of friction).
// Contacts send OnCollisionEnter/Stay/Exit2D and OnTriggerEnter/Stay/Exit2D to the scripts on the
// collider's object and on its body's object. Physics2D.Raycast hits the nearest non-trigger box
// the ray enters on a layer in the mask. Joints only hold their values.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum RigidbodyType2D { Dynamic = 0, Kinematic = 1, Static = 2 }

    [Flags]
    public enum RigidbodyConstraints2D
    {
        None = 0,
        FreezePositionX = 1,
        FreezePositionY = 2,
        FreezePosition = 3,
        FreezeRotation = 4,
        FreezeAll = 7,
    }

    public struct LayerMask
    {
        int mask;

        public int value { get => mask; set => mask = value; }
        public static implicit operator int(LayerMask m) => m.mask;
        public static implicit operator LayerMask(int v) => new LayerMask { mask = v };

        public static int NameToLayer(string layerName)
        {
            foreach (var kv in Engine.layerNames)
            {
                if (kv.Value == layerName)
                {
                    return kv.Key;
                }
            }
            return -1;
        }

        public static int GetMask(params string[] layerNames)
        {
            int m = 0;
            foreach (var n in layerNames)
            {
                int l = NameToLayer(n);
                if (l >= 0)
                {
                    m |= 1 << l;
                }
            }
            return m;
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        public Vector2 offset { get; set; }
        public Rigidbody2D attachedRigidbody => go?.GetComponentInParent<Rigidbody2D>();

        internal override void Added() => Physics2D.colliders.Add(this);
        internal override void Removed() => Physics2D.colliders.Remove(this);

        internal virtual Rect Box => new Rect((Vector2)transform.position, Vector2.zero);
        internal bool Active => !destroyed && enabled && go.IsLive && (attachedRigidbody == null || attachedRigidbody.simulated);
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;

        internal override Rect Box
        {
            get
            {
                var s = transform.lossyScale;
                var w = new Vector2(size.x * Mathf.Abs(s.x), size.y * Mathf.Abs(s.y));
                var c = (Vector2)transform.TransformPoint(offset);
                return new Rect(c - w * 0.5f, w);
            }
        }
    }

    public class Rigidbody2D : Component
    {
        RigidbodyType2D type;
        Vector2 vel;
        [NonSerialized] internal Rigidbody2D carrier;

        public RigidbodyType2D bodyType
        {
            get => type;
            set
            {
                type = value;
                if (value == RigidbodyType2D.Static)
                {
                    vel = Vector2.zero;
                }
            }
        }

        public bool isKinematic
        {
            get => type == RigidbodyType2D.Kinematic;
            set => bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic;
        }

        public Vector2 velocity
        {
            get => vel;
            set
            {
                if (type != RigidbodyType2D.Static)
                {
                    vel = value;
                }
            }
        }

        public float gravityScale { get; set; } = 1f;
        public float mass { get; set; } = 1f;
        public float drag { get; set; }
        public RigidbodyConstraints2D constraints { get; set; }
        public bool simulated { get; set; } = true;
        public bool useFullKinematicContacts { get; set; }

        /// <summary>
        /// Rotation constraint bits are stored, but Simulate never rotates a body, so in this stub
        /// FreezeRotation changes nothing; in Unity an unfrozen body can be spun by collisions.
        /// </summary>
        public bool freezeRotation
        {
            get => (constraints & RigidbodyConstraints2D.FreezeRotation) != 0;
            set => constraints = value ? constraints | RigidbodyConstraints2D.FreezeRotation : constraints & ~RigidbodyConstraints2D.FreezeRotation;
        }

        public Vector2 position
        {
            get => transform.position;
            set => transform.position = new Vector3(value.x, value.y, transform.position.z);
        }

        internal override void Added() => Physics2D.bodies.Add(this);
        internal override void Removed() => Physics2D.bodies.Remove(this);
        internal bool Active => !destroyed && simulated && go.IsLive;

    }

    /// <summary>
    /// Holds only the other collider and its body, while Unity's Collision2D also carries contact
    /// points and the relative velocity of the pair.
    /// </summary>
    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public Rigidbody2D rigidbody { get; internal set; }
        public GameObject gameObject => rigidbody != null ? rigidbody.gameObject : collider.gameObject;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Vector2 point { get; internal set; }
        public Vector2 normal { get; internal set; }
        public float distance { get; internal set; }
        public float fraction { get; internal set; }
        public Transform transform => collider != null ? collider.transform : null;
        public Rigidbody2D rigidbody => collider != null ? collider.attachedRigidbody : null;
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public class Joint2D : Behaviour
    {
        public Rigidbody2D connectedBody { get; set; }
    }

    public class AnchoredJoint2D : Joint2D
    {
        public Vector2 anchor { get; set; }
    }

    public class SpringJoint2D : AnchoredJoint2D
    {
        public float frequency { get; set; } = 1f;
        public float distance { get; set; } = 1f;
    }

    public static class Physics2D
    {
        internal static readonly List<Collider2D> colliders = new List<Collider2D>();
        internal static readonly List<Rigidbody2D> bodies = new List<Rigidbody2D>();
        static Dictionary<(int, int), (Collider2D a, Collider2D b, bool trigger)> contacts = new Dictionary<(int, int), (Collider2D, Collider2D, bool)>();
        const float ContactSlop = 0.01f;

        public const int DefaultRaycastLayers = ~(1 << 2);
        public static Vector2 gravity { get; set; } = new Vector2(0f, -9.81f);
        public static bool queriesHitTriggers { get; set; }

        internal static void Clear()
        {
            colliders.Clear();
            bodies.Clear();
            contacts.Clear();
            gravity = new Vector2(0f, -9.81f);
            queriesHitTriggers = false;
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) => Raycast(origin, direction, float.PositiveInfinity, DefaultRaycastLayers);
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance) => Raycast(origin, direction, distance, DefaultRaycastLayers);
        /// <summary>
        /// minDepth and maxDepth are ignored here, so hits are not filtered by z depth as they are
        /// in Unity.
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask, float minDepth = float.NegativeInfinity, float maxDepth = float.PositiveInfinity)
        {
            var all = RaycastAll(origin, direction, distance, layerMask);
            return all.Length > 0 ? all[0] : default;
        }

        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            var hits = new List<RaycastHit2D>();
            var dir = direction.normalized;
            foreach (var c in colliders.ToArray())
            {
                if (!c.Active || (c.isTrigger && !queriesHitTriggers) || (layerMask & (1 << c.go.layer)) == 0)
                {
                    continue;
                }
                var b = c.Box;
                if (RayBox(origin, dir, b, out float tn, out Vector2 normal) && tn <= distance)
                {
                    hits.Add(new RaycastHit2D
                    {
                        collider = c, point = origin + dir * tn, normal = normal,
                        distance = tn, fraction = float.IsInfinity(distance) ? 0f : tn / distance,
                    });
                }
            }
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits.ToArray();
        }

        static bool RayBox(Vector2 o, Vector2 d, Rect b, out float tNear, out Vector2 normal)
        {
            tNear = float.NegativeInfinity;
            float tFar = float.PositiveInfinity;
            normal = Vector2.zero;
            for (int axis = 0; axis < 2; axis++)
            {
                float oa = axis == 0 ? o.x : o.y, da = axis == 0 ? d.x : d.y;
                float lo = axis == 0 ? b.xMin : b.yMin, hi = axis == 0 ? b.xMax : b.yMax;
                if (Mathf.Abs(da) < 1e-9f)
                {
                    if (oa < lo || oa > hi)
                    {
                        return false;
                    }
                    continue;
                }
                float t1 = (lo - oa) / da, t2 = (hi - oa) / da;
                float near = Math.Min(t1, t2), far = Math.Max(t1, t2);
                if (near > tNear)
                {
                    tNear = near;
                    normal = axis == 0 ? new Vector2(-Mathf.Sign(da), 0) : new Vector2(0, -Mathf.Sign(da));
                }
                tFar = Math.Min(tFar, far);
            }
            // If a ray's origin already lies inside a box by more than a tiny margin, this stub
            // reports a miss. Unity, with queriesStartInColliders on by default, reports that
            // collider as hit at distance zero.
            if (tNear > tFar || tFar < 0f || tNear < -1e-4f)
            {
                return false;
            }
            tNear = Math.Max(0f, tNear);
            return true;
        }

        static float Overlap(Rect a, Rect b, int axis)
        {
            return axis == 0 ? Math.Min(a.xMax, b.xMax) - Math.Max(a.xMin, b.xMin) : Math.Min(a.yMax, b.yMax) - Math.Max(a.yMin, b.yMin);
        }

        public static void Simulate(float dt)
        {
            foreach (var rb in bodies.ToArray())
            {
                if (!rb.Active)
                {
                    continue;
                }
                if (rb.bodyType == RigidbodyType2D.Static)
                {
                    continue;
                }
                var v = rb.velocity;
                if (rb.bodyType == RigidbodyType2D.Dynamic)
                {
                    v += gravity * (rb.gravityScale * dt);
                    if (rb.drag > 0f)
                    {
                        v *= 1f / (1f + dt * rb.drag);
                    }
                }
                if ((rb.constraints & RigidbodyConstraints2D.FreezePositionX) != 0)
                {
                    v.x = 0f;
                }
                if ((rb.constraints & RigidbodyConstraints2D.FreezePositionY) != 0)
                {
                    v.y = 0f;
                }
                rb.velocity = v;
                var carried = rb.carrier is object && rb.carrier.Active ? new Vector2(rb.carrier.velocity.x * dt, 0) : Vector2.zero;
                rb.carrier = null;
                if (v != Vector2.zero || carried != Vector2.zero)
                {
                    rb.position += v * dt + carried;
                }
            }
            var act = new List<Collider2D>();
            var bods = new List<Rigidbody2D>();
            foreach (var c in colliders)
            {
                if (c.destroyed || !c.enabled || !c.go.IsLive)
                {
                    continue;
                }
                var body = c.attachedRigidbody;
                if (body is null || body.simulated)
                {
                    act.Add(c);
                    bods.Add(body);
                }
            }
            int n = act.Count;
            var boxes = new Rect[n];
            for (int i = 0; i < n; i++)
            {
                boxes[i] = act[i].Box;
            }
            void Refresh(Rigidbody2D body)
            {
                for (int k = 0; k < n; k++)
                {
                    if (ReferenceEquals(bods[k], body))
                    {
                        boxes[k] = act[k].Box;
                    }
                }
            }
            // Neither this separation pass nor UpdateContacts checks layers. Unity leaves out
            // pairs whose layers are turned off in the layer collision matrix.
            for (int iter = 0; iter < 4; iter++)
            {
                bool moved = false;
                for (int i = 0; i < n; i++)
                {
                    var ra = bods[i];
                    if (act[i].isTrigger || ra is null || ra.bodyType != RigidbodyType2D.Dynamic)
                    {
                        continue;
                    }
                    for (int j = 0; j < n; j++)
                    {
                        var rb = bods[j];
                        if (j == i || act[j].isTrigger || ReferenceEquals(rb, ra) || !Separate(boxes[i], ra, boxes[j], rb))
                        {
                            continue;
                        }
                        moved = true;
                        Refresh(ra);
                        if (rb != null && rb.bodyType == RigidbodyType2D.Dynamic)
                        {
                            Refresh(rb);
                        }
                    }
                }
                if (!moved)
                {
                    break;
                }
            }
            UpdateContacts(act, bods, boxes);
        }

        static bool Separate(Rect A, Rigidbody2D ra, Rect B, Rigidbody2D rb)
        {
            float ox = Overlap(A, B, 0), oy = Overlap(A, B, 1);
            if (ox <= 1e-5f || oy <= 1e-5f)
            {
                return false;
            }
            bool otherDynamic = rb is object && rb.bodyType == RigidbodyType2D.Dynamic;
            float share = otherDynamic ? rb.mass / (ra.mass + rb.mass) : 1f;
            int axis = ox < oy ? 0 : 1;
            float dir = axis == 0 ? (A.center.x < B.center.x ? -1f : 1f) : (A.center.y < B.center.y ? -1f : 1f);
            float depth = axis == 0 ? ox : oy;
            Push(ra, axis, dir * depth * share);
            if (axis == 1 && dir > 0f && rb is object && rb.bodyType == RigidbodyType2D.Kinematic)
            {
                ra.carrier = rb;
            }
            if (otherDynamic)
            {
                Push(rb, axis, -dir * depth * (1f - share));
            }
            return true;
        }

        static void Push(Rigidbody2D body, int axis, float delta)
        {
            body.position += axis == 0 ? new Vector2(delta, 0) : new Vector2(0, delta);
            var v = body.velocity;
            if (axis == 0 && v.x * delta < 0f)
            {
                v.x = 0f;
            }
            if (axis == 1 && v.y * delta < 0f)
            {
                v.y = 0f;
            }
            body.velocity = v;
        }

        static bool Moving(Rigidbody2D rb) => rb is object && rb.bodyType != RigidbodyType2D.Static;

        static void UpdateContacts(List<Collider2D> act, List<Rigidbody2D> bods, Rect[] boxes)
        {
            var now = new Dictionary<(int, int), (Collider2D a, Collider2D b, bool trigger)>();
            var events = new List<(int kind, Collider2D a, Collider2D b)>();
            var order = new int[act.Count];
            for (int i = 0; i < order.Length; i++)
            {
                order[i] = i;
            }
            Array.Sort(order, (x, y) => boxes[x].xMin.CompareTo(boxes[y].xMin));
            for (int oi = 0; oi < order.Length; oi++)
            {
                int i = order[oi];
                Rect A = boxes[i];
                for (int oj = oi + 1; oj < order.Length && boxes[order[oj]].xMin <= A.xMax + ContactSlop; oj++)
                {
                    int j = order[oj];
                    Rect B = boxes[j];
                    if (B.yMin > A.yMax + ContactSlop || A.yMin > B.yMax + ContactSlop)
                    {
                        continue;
                    }
                    Rigidbody2D ra = bods[i], rb = bods[j];
                    if ((ra is null && rb is null) || ReferenceEquals(ra, rb))
                    {
                        continue;
                    }
                    Collider2D a = act[i], b = act[j];
                    bool trigger = a.isTrigger || b.isTrigger;
                    if (trigger ? !Moving(ra) && !Moving(rb) : !Contacts(ra) && !Contacts(rb))
                    {
                        continue;
                    }
                    float slop = trigger ? 1e-4f : ContactSlop;
                    if (Overlap(A, B, 0) < -slop || Overlap(A, B, 1) < -slop)
                    {
                        continue;
                    }
                    if (a.GetInstanceID() > b.GetInstanceID())
                    {
                        (a, b) = (b, a);
                    }
                    var key = (a.GetInstanceID(), b.GetInstanceID());
                    now[key] = (a, b, trigger);
                    events.Add(((trigger ? 0 : 3) + (contacts.ContainsKey(key) ? 1 : 0), a, b));
                }
            }
            foreach (var kv in contacts)
            {
                if (!now.ContainsKey(kv.Key))
                {
                    events.Add((kv.Value.trigger ? 2 : 5, kv.Value.a, kv.Value.b));
                }
            }
            contacts = now;
            foreach (var (kind, a, b) in events)
            {
                Deliver(kind, a, b);
                Deliver(kind, b, a);
            }
        }

        /// <summary>Bodies that report collisions: Dynamic ones, and Kinematic ones with full contacts.</summary>
        static bool Contacts(Rigidbody2D rb) => rb is object && (rb.bodyType == RigidbodyType2D.Dynamic || (rb.bodyType == RigidbodyType2D.Kinematic && rb.useFullKinematicContacts));

        static void Deliver(int kind, Collider2D self, Collider2D other)
        {
            if (self.destroyed || self.go == null)
            {
                return;
            }
            var selfBody = self.destroyed ? null : self.attachedRigidbody;
            object arg = other;
            if (kind >= 3)
            {
                var otherBody = other.destroyed || other.go == null ? null : other.attachedRigidbody;
                arg = new Collision2D { collider = other, rigidbody = otherBody };
            }
            Engine.SendPhysics(self.go, kind, arg);
            if (selfBody != null && selfBody.go != self.go)
            {
                Engine.SendPhysics(selfBody.go, kind, arg);
            }
        }
    }
}
