// A plain stand-in for Unity's physics: box overlaps give trigger and collision messages and a push-out; Unity is not rebuilt.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool isTrigger;
        public bool enabled = true;
        internal virtual (Vector3 min, Vector3 max) Bounds() => (transform.position, transform.position);
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        /// <summary>
        /// Overlap is tested on the axis-aligned box around the eight transformed corners, so a
        /// rotated box reaches further here than in Unity, which tests the oriented box itself.
        /// </summary>
        internal override (Vector3 min, Vector3 max) Bounds()
        {
            var min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
            var max = -min;
            for (int i = 0; i < 8; i++)
            {
                var corner = new Vector3((i & 1) == 0 ? -0.5f : 0.5f, (i & 2) == 0 ? -0.5f : 0.5f, (i & 4) == 0 ? -0.5f : 0.5f);
                Vector3 p = transform.TransformPoint(center + Vector3.Scale(corner, size));
                min = new Vector3(System.Math.Min(min.x, p.x), System.Math.Min(min.y, p.y), System.Math.Min(min.z, p.z));
                max = new Vector3(System.Math.Max(max.x, p.x), System.Math.Max(max.y, p.y), System.Math.Max(max.z, p.z));
            }
            return (min, max);
        }
    }

    [System.Flags]
    public enum RigidbodyConstraints { None = 0, FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64 }

    /// <summary>Velocity and forces are kept, not integrated; there is no gravity.</summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic;
        public bool useGravity = true;
        public RigidbodyConstraints constraints;
        Vector3 force;
        [System.NonSerialized] internal Vector3 lastPosition;

        public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }
        /// <summary>
        /// The position is set at once, while Unity's MovePosition takes effect during the next
        /// physics step.
        /// </summary>
        public void MovePosition(Vector3 p) => transform.position = p;
        public void AddForce(Vector3 f) => force += f;
        public void AddRelativeForce(Vector3 f) => force += transform.rotation * f;
        /// <summary>
        /// The sum is never cleared in this stub, while Unity clears the accumulated force after
        /// each physics step.
        /// </summary>
        public Vector3 GetAccumulatedForce() => force;
    }

    public class Collision
    {
        public GameObject gameObject { get; internal set; }
    }

    internal static class Physics
    {
        static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

        internal static void Clear() => contacts.Clear();

        static bool Live(Collider c) => !c.destroyed && c.enabled && c.gameObject.activeInHierarchy && c.gameObject.scene == Engine.activeScene;

        internal static void Step()
        {
            var live = new List<(Collider c, Rigidbody body, Vector3 min, Vector3 max)>();
            foreach (Collider c in Engine.colliders)
                if (Live(c))
                {
                    var (min, max) = c.Bounds();
                    live.Add((c, c.GetComponentInParent<Rigidbody>(), min, max));
                }
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < live.Count; i++)
                for (int j = i + 1; j < live.Count; j++)
                {
                    var a = live[i];
                    var b = live[j];
                    if ((a.body == null && b.body == null) || a.body == b.body) continue;
                    if (a.max.x <= b.min.x || b.max.x <= a.min.x || a.max.y <= b.min.y || b.max.y <= a.min.y || a.max.z <= b.min.z || b.max.z <= a.min.z) continue;
                    var key = (a.c, b.c);
                    now.Add(key);
                    Send(a.c, a.body, b.c, b.body, contacts.Contains(key) ? "Stay" : "Enter");
                    if (!a.c.isTrigger && !b.c.isTrigger) PushOut(a.body, b.body, a.min, a.max, b.min, b.max);
                }
            foreach (var (a, b) in contacts)
                if (!now.Contains((a, b)) && Live(a) && Live(b))
                    Send(a, a.GetComponentInParent<Rigidbody>(), b, b.GetComponentInParent<Rigidbody>(), "Exit");
            contacts = now;
            foreach (Collider c in Engine.colliders)
                if (c.GetComponent<Rigidbody>() is Rigidbody r) r.lastPosition = r.transform.position;
        }

        static void Send(Collider a, Rigidbody bodyA, Collider b, Rigidbody bodyB, string phase)
        {
            bool trigger = a.isTrigger || b.isTrigger;
            Deliver(a, bodyA, trigger, "On" + (trigger ? "Trigger" : "Collision") + phase, b, bodyB);
            Deliver(b, bodyB, trigger, "On" + (trigger ? "Trigger" : "Collision") + phase, a, bodyA);
        }

        static void Deliver(Collider self, Rigidbody body, bool trigger, string message, Collider other, Rigidbody otherBody)
        {
            object arg = trigger ? other : new Collision { gameObject = otherBody != null ? otherBody.gameObject : other.gameObject };
            self.gameObject.SendMessage(message, arg);
            if (body != null && body.gameObject != self.gameObject) body.gameObject.SendMessage(message, arg);
        }

        /// <summary>Moves the non-kinematic body that the other moved into out along the horizontal axis of least overlap (nothing falls, so
        /// nothing is pushed up or down).</summary>
        static void PushOut(Rigidbody a, Rigidbody b, Vector3 aMin, Vector3 aMax, Vector3 bMin, Vector3 bMax)
        {
            bool aMovable = a != null && !a.isKinematic, bMovable = b != null && !b.isKinematic;
            if (aMovable && bMovable)
            {
                if (Moved(a) > Moved(b)) aMovable = false;
                else bMovable = false;
            }
            if (!aMovable && !bMovable) return;
            Rigidbody pushed = aMovable ? a : b;
            float sign = aMovable ? 1 : -1;
            float dx = aMin.x + aMax.x > bMin.x + bMax.x ? bMax.x - aMin.x : bMin.x - aMax.x;
            float dz = aMin.z + aMax.z > bMin.z + bMax.z ? bMax.z - aMin.z : bMin.z - aMax.z;
            Vector3 push = Mathf.Abs(dx) <= Mathf.Abs(dz) ? new Vector3(dx, 0, 0) : new Vector3(0, 0, dz);
            // Only the position changes here and velocity is kept, unlike Unity's solver, which
            // also alters the velocities of colliding dynamic bodies.
            pushed.transform.position += push * sign;
        }

        static float Moved(Rigidbody r) => Vector3.Distance(r.transform.position, r.lastPosition);
    }
}
