// Stand-in for the Unity engine (UnityEngine): plain physics in place of PhysX. Rigidbodies move by their velocity
// (no gravity), every collider is a sphere at its object's position, and meeting pairs get Unity's trigger,
// collision and controller messages. Not Unity's code.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1;
        Vector3 force;

        public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }
        public void AddForce(Vector3 f) => force += f;
        public void AddForce(float x, float y, float z) => AddForce(new Vector3(x, y, z));

        internal void Move()
        {
            velocity += force / mass * Time.deltaTime;
            force = Vector3.zero;
            transform.position += velocity * Time.deltaTime;
        }
    }

    public class Collider : Component
    {
        public bool isTrigger;
        internal virtual float Radius => 0;
        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        internal override float Radius => radius;
    }

    public class CharacterController : Collider
    {
        public float radius = 0.5f;
        public bool isGrounded { get; private set; }
        internal override float Radius => radius;

        /// <summary>Moves on or above the ground plane y = 0; a solid collider it overlaps sends OnControllerColliderHit.</summary>
        public void Move(Vector3 motion)
        {
            // Unlike Unity's CharacterController, which stops at solid colliders and returns
            // CollisionFlags, this stub moves the full motion into any overlap and only reports
            // the overlaps by message; the only thing that blocks it is the y = 0 plane.
            Vector3 p = transform.position + motion;
            isGrounded = p.y <= 0;
            if (isGrounded) p.y = 0;
            transform.position = p;
            foreach (Collider c in Physics.Colliders().Where(c => c != this && !c.isTrigger && Physics.Meet(this, c)).ToList())
            {
                Vector3 normal = (transform.position - c.transform.position).normalized;
                Engine.SendToObject(gameObject, "OnControllerColliderHit", new ControllerColliderHit
                {
                    gameObject = c.gameObject, normal = normal, point = c.transform.position + normal * c.Radius
                });
            }
        }
    }

    public class ControllerColliderHit
    {
        public GameObject gameObject;
        public Vector3 normal, point;
    }

    /// <summary>
    /// Collision carries no data in this stub, unlike Unity's, which gives the other collider, its
    /// game object, the contact points and the relative velocity.
    /// </summary>
    public class Collision { }

    public static class Physics
    {
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        internal static IEnumerable<Collider> Colliders() => Engine.Live<Collider>();

        internal static bool Meet(Collider a, Collider b) =>
            Vector3.Distance(a.transform.position, b.transform.position) < a.Radius + b.Radius && !Within(a, b) && !Within(b, a);

        static bool Within(Collider a, Collider b)
        {
            for (Transform t = a.transform; t != null; t = t.parent) if (t == b.transform) return true;
            return false;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius) =>
            Colliders().Where(c => Vector3.Distance(c.transform.position, position) < radius + c.Radius).ToArray();

        /// <summary>The step after FixedUpdate: bodies move, then the meeting pairs get their messages.</summary>
        internal static void Step()
        {
            foreach (Rigidbody rb in Engine.Live<Rigidbody>().ToList()) rb.Move();
            List<Collider> all = Colliders().OrderBy(c => c.id).ToList();
            List<bool> bodies = all.Select(c => c.attachedRigidbody != null).ToList();
            List<Vector3> at = all.Select(c => c.transform.position).ToList();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    bool moved = bodies[i] || bodies[j];
                    bool controller = a is CharacterController || b is CharacterController;
                    bool trigger = (a.isTrigger || b.isTrigger) && (moved || controller);
                    if (!trigger && (a.isTrigger || b.isTrigger || !moved || controller)) continue;
                    if (Vector3.Distance(at[i], at[j]) >= a.Radius + b.Radius || Within(a, b) || Within(b, a)) continue;
                    now.Add((a, b));
                    // Only triggers get Stay messages here; solid pairs get OnCollisionEnter
                    // alone, while Unity also sends OnCollisionStay and OnCollisionExit.
                    if (trigger)
                    {
                        string message = touching.Contains((a, b)) ? "OnTriggerStay" : "OnTriggerEnter";
                        Engine.SendToObject(a.gameObject, message, b);
                        Engine.SendToObject(b.gameObject, message, a);
                    }
                    else if (!touching.Contains((a, b)))
                    {
                        Engine.SendToObject(a.gameObject, "OnCollisionEnter", new Collision());
                        Engine.SendToObject(b.gameObject, "OnCollisionEnter", new Collision());
                    }
                }
            foreach (var (a, b) in touching)
                if (!now.Contains((a, b)) && (a.isTrigger || b.isTrigger) && a && b && a.gameObject.activeInHierarchy && b.gameObject.activeInHierarchy)
                {
                    Engine.SendToObject(a.gameObject, "OnTriggerExit", b);
                    Engine.SendToObject(b.gameObject, "OnTriggerExit", a);
                }
            touching = now;
        }
    }
}
