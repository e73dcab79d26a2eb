// Stand-in for Unity's physics (UnityEngine): colliders as boxes and spheres, rigidbodies that move by their
// velocity (gravity down to a ground plane at y = 0), and trigger and collision messages sent from overlaps
// each frame. No solver pushes bodies apart.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [Flags]
    public enum RigidbodyConstraints
    {
        FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32,
        FreezeRotationZ = 64, FreezeRotation = 112, FreezeAll = 126
    }
    public enum ForceMode { Acceleration = 5, Impulse = 1, VelocityChange = 2 }
    [Flags] public enum CollisionFlags { None = 0, Sides = 1, Below = 4 }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1f;
        public float drag;
        public float angularDrag = 0.05f;
        public bool useGravity = true;
        public bool isKinematic;
        /// <summary>
        /// Neither Simulate nor OverlapSphere reads this field, so turning it off does not stop
        /// contacts here as it does in Unity.
        /// </summary>
        public bool detectCollisions = true;
        public RigidbodyConstraints constraints;

        public void AddForce(float x, float y, float z, ForceMode mode) { AddForce(new Vector3(x, y, z), mode); }
        public void AddForce(Vector3 force, ForceMode mode)
        {
            if (isKinematic) return;
            // Velocity changes at once. Acceleration and the default force mode are scaled by the
            // frame's deltaTime, whereas Unity applies forces during its next fixed physics step.
            float dt = Time.deltaTime > 0 ? Time.deltaTime : Engine.FrameStep;
            switch (mode)
            {
                case ForceMode.Impulse: velocity += force / mass; break;
                case ForceMode.VelocityChange: velocity += force; break;
                case ForceMode.Acceleration: velocity += force * dt; break;
                default: velocity += force / mass * dt; break;
            }
        }
        /// <summary>
        /// The body moves instantly, with no interpolation or sweep. Unity moves it during the next
        /// physics step.
        /// </summary>
        public void MovePosition(Vector3 p) { transform.position = p; }

        internal void Integrate(float dt)
        {
            if (isKinematic || dt <= 0f) return;
            if (useGravity && (constraints & RigidbodyConstraints.FreezePositionY) == 0) velocity += Physics.gravity * dt;
            if (drag > 0f) velocity *= 1f / (1f + drag * dt);
            if ((constraints & RigidbodyConstraints.FreezePositionX) != 0) velocity.x = 0;
            if ((constraints & RigidbodyConstraints.FreezePositionY) != 0) velocity.y = 0;
            if ((constraints & RigidbodyConstraints.FreezePositionZ) != 0) velocity.z = 0;
            if (velocity == Vector3.zero) return;
            Vector3 p = transform.position + velocity * dt;
            if (useGravity && p.y < 0f) { p.y = 0f; if (velocity.y < 0) velocity.y = 0; }
            transform.position = p;
        }

        internal override void OnEngineEnable() { if (!Physics.s_Bodies.Contains(this)) Physics.s_Bodies.Add(this); }
        internal override void OnEngineDisable() { Physics.s_Bodies.Remove(this); }
        internal override void CopyFrom(Component source, Cloner cloner)
        {
            Rigidbody s = (Rigidbody)source;
            velocity = s.velocity; mass = s.mass; drag = s.drag; angularDrag = s.angularDrag; useGravity = s.useGravity;
            isKinematic = s.isKinematic; constraints = s.constraints; detectCollisions = s.detectCollisions;
        }
    }

    public class Collider : Behaviour
    {
        public bool isTrigger;
        public Vector3 center;
        public PhysicMaterial material;
        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody rb = t.gameObject.GetComponent<Rigidbody>();
                    if (rb != null) return rb;
                }
                return null;
            }
        }
        public Bounds bounds { get { return new Bounds(transform.TransformPoint(center), Extents() * 2f); } }

        internal virtual Vector3 LocalExtents() { return Vector3.one * 0.5f; }
        internal virtual float Radius() { return -1f; }

        // Box extents turned by the object's rotation, as an axis-aligned box.
        internal Vector3 Extents()
        {
            Vector3 s = transform.lossyScale;
            Vector3 e = Vector3.Scale(LocalExtents(), new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)));
            Quaternion r = transform.rotation;
            Vector3 ax = r * new Vector3(e.x, 0, 0), ay = r * new Vector3(0, e.y, 0), az = r * new Vector3(0, 0, e.z);
            return new Vector3(Mathf.Abs(ax.x) + Mathf.Abs(ay.x) + Mathf.Abs(az.x),
                               Mathf.Abs(ax.y) + Mathf.Abs(ay.y) + Mathf.Abs(az.y),
                               Mathf.Abs(ax.z) + Mathf.Abs(ay.z) + Mathf.Abs(az.z));
        }

        internal bool Overlaps(Collider o)
        {
            float r1 = Radius(), r2 = o.Radius();
            Vector3 c1 = transform.TransformPoint(center), c2 = o.transform.TransformPoint(o.center);
            if (r1 >= 0 && r2 >= 0) return (c1 - c2).sqrMagnitude <= (r1 + r2) * (r1 + r2);
            if (r1 >= 0) return SphereHitsBox(c1, r1, o.bounds);
            if (r2 >= 0) return SphereHitsBox(c2, r2, bounds);
            return bounds.Intersects(o.bounds);
        }

        internal bool OverlapsSphere(Vector3 c, float r)
        {
            float r1 = Radius();
            if (r1 >= 0) return (transform.TransformPoint(center) - c).sqrMagnitude <= (r1 + r) * (r1 + r);
            return SphereHitsBox(c, r, bounds);
        }

        static bool SphereHitsBox(Vector3 c, float r, Bounds b) { return (b.ClosestPoint(c) - c).sqrMagnitude <= r * r; }

        internal override void OnEngineEnable() { if (!Physics.s_Colliders.Contains(this)) Physics.s_Colliders.Add(this); }
        internal override void OnEngineDisable() { Physics.s_Colliders.Remove(this); }
        internal override void CopyFrom(Component source, Cloner cloner)
        {
            Collider s = (Collider)source;
            CopyEnabled(s); isTrigger = s.isTrigger; center = s.center; material = s.material;
        }
    }

    public class PhysicMaterial : Object { }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        internal override Vector3 LocalExtents() { return size * 0.5f; }
        internal override void CopyFrom(Component source, Cloner cloner) { base.CopyFrom(source, cloner); size = ((BoxCollider)source).size; }
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        internal override Vector3 LocalExtents() { return Vector3.one * radius; }
        internal override float Radius()
        {
            Vector3 s = transform.lossyScale;
            return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
        }
        internal override void CopyFrom(Component source, Cloner cloner) { base.CopyFrom(source, cloner); radius = ((SphereCollider)source).radius; }
    }

    public class CapsuleCollider : Collider
    {
        public float radius = 0.5f;
        public float height = 2f;
        public int direction = 1;
        internal override Vector3 LocalExtents()
        {
            Vector3 e = Vector3.one * radius;
            e[direction] = Mathf.Max(radius, height * 0.5f);
            return e;
        }
        internal override void CopyFrom(Component source, Cloner cloner)
        {
            base.CopyFrom(source, cloner);
            CapsuleCollider s = (CapsuleCollider)source;
            radius = s.radius; height = s.height; direction = s.direction;
        }
    }

    public class CharacterController : Collider
    {
        public float radius = 0.5f;
        public float height = 2f;
        /// <summary>
        /// Grounded here means only being at or below y = 0.01. Unity instead reports whether the
        /// last Move touched something below.
        /// </summary>
        public bool isGrounded { get { return transform.position.y <= 0.01f; } }
        public Vector3 velocity { get; private set; }
        internal override Vector3 LocalExtents() { return new Vector3(radius, Mathf.Max(radius, height * 0.5f), radius); }
        public CollisionFlags Move(Vector3 motion)
        {
            // Move passes through every collider, with no sliding or stepping up. Unity's
            // controller is stopped by colliders.
            transform.position += motion;
            velocity = Time.deltaTime > 0 ? motion / Time.deltaTime : Vector3.zero;
            return isGrounded ? CollisionFlags.Below : CollisionFlags.None;
        }
    }

    public class Collision
    {
        public Collider collider { get; internal set; }
        public GameObject gameObject { get { return collider != null ? collider.gameObject : null; } }
        public Vector3 relativeVelocity { get; internal set; }
    }

    public struct RaycastHit { }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        public const int AllLayers = -1;
        internal static readonly List<Rigidbody> s_Bodies = new List<Rigidbody>();
        internal static readonly List<Collider> s_Colliders = new List<Collider>();
        static Dictionary<long, Contact> s_Contacts = new Dictionary<long, Contact>();

        struct Contact { public Collider a, b; public bool trigger; }

        static Physics() { Engine.Resetting += () => { s_Bodies.Clear(); s_Colliders.Clear(); s_Contacts.Clear(); }; }

        public static Collider[] OverlapSphere(Vector3 position, float radius) { return OverlapSphere(position, radius, AllLayers); }
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
        {
            List<Collider> hits = new List<Collider>();
            foreach (Collider c in s_Colliders.ToArray())
                if (Live(c) && (layerMask & (1 << c.gameObject.layer)) != 0 && c.OverlapsSphere(position, radius)) hits.Add(c);
            return hits.ToArray();
        }

        static bool Live(Collider c) { return !c.m_Destroyed && c.enabled && c.gameObject.activeInHierarchy; }

        internal static void Simulate(float dt)
        {
            foreach (Rigidbody rb in s_Bodies.ToArray()) if (!rb.m_Destroyed && rb.gameObject.activeInHierarchy) rb.Integrate(dt);

            Collider[] all = s_Colliders.ToArray();
            Rigidbody[] bodies = new Rigidbody[all.Length];
            for (int i = 0; i < all.Length; i++) bodies[i] = Live(all[i]) ? all[i].attachedRigidbody : null;
            Dictionary<long, Contact> now = new Dictionary<long, Contact>();
            for (int i = 0; i < all.Length; i++)
            {
                if (!Live(all[i])) continue;
                for (int j = i + 1; j < all.Length; j++)
                {
                    if (!Live(all[j])) continue;
                    Rigidbody ri = bodies[i], rj = bodies[j];
                    // A pair needs only one rigidbody, kinematic or not, so two kinematic bodies
                    // get collision messages here. Unity does not send them.
                    if (ri == null && rj == null) continue;
                    if (ri != null && ri == rj) continue;
                    if (!all[i].Overlaps(all[j])) continue;
                    Collider a = all[i], b = all[j];
                    if (a.GetInstanceID() > b.GetInstanceID()) { Collider t = a; a = b; b = t; }
                    now[((long)a.GetInstanceID() << 32) | (uint)b.GetInstanceID()] = new Contact { a = a, b = b, trigger = a.isTrigger || b.isTrigger };
                }
            }
            Dictionary<long, Contact> before = s_Contacts;
            s_Contacts = now;
            foreach (KeyValuePair<long, Contact> p in now)
                Dispatch(p.Value, before.ContainsKey(p.Key) ? "Stay" : "Enter");
            foreach (KeyValuePair<long, Contact> p in before)
                if (!now.ContainsKey(p.Key) && Live(p.Value.a) && Live(p.Value.b)) Dispatch(p.Value, "Exit");
        }

        static void Dispatch(Contact c, string phase)
        {
            if (c.trigger)
            {
                SendTo(c.a, "OnTrigger" + phase, c.b);
                SendTo(c.b, "OnTrigger" + phase, c.a);
            }
            else
            {
                Vector3 va = c.a.attachedRigidbody != null ? c.a.attachedRigidbody.velocity : Vector3.zero;
                Vector3 vb = c.b.attachedRigidbody != null ? c.b.attachedRigidbody.velocity : Vector3.zero;
                SendTo(c.a, "OnCollision" + phase, new Collision { collider = c.b, relativeVelocity = vb - va });
                SendTo(c.b, "OnCollision" + phase, new Collision { collider = c.a, relativeVelocity = va - vb });
            }
        }

        static void SendTo(Collider receiver, string message, object arg)
        {
            if (!Live(receiver)) return;
            Engine.Send(receiver.gameObject, message, arg);
            Rigidbody rb = receiver.attachedRigidbody;
            if (rb != null && rb.gameObject != receiver.gameObject && rb.gameObject.activeInHierarchy) Engine.Send(rb.gameObject, message, arg);
        }
    }
}
