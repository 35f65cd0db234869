// Stand-in for Unity's physics: sphere colliders and rigidbodies, contacts tested along the segment
// a body moved in the frame, Raycast and OverlapSphere.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        internal Vector3 lastPosition;
        internal virtual float Radius => 0;
        internal Rigidbody Body
        {
            get
            {
                for (var t = transform; t != null; t = t.parent)
                    if (t.GetComponent<Rigidbody>() is Rigidbody r) return r;
                return null;
            }
        }
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        internal override float Radius => radius;
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
    }

    public class Collision
    {
        public Collider collider;
        public GameObject gameObject => collider.gameObject;
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Collider collider;
        public Transform transform => collider.transform;
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public static class Physics
    {
        static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();
        static HashSet<Collider> present = new HashSet<Collider>();
        static readonly HashSet<(int, int)> ignored = new HashSet<(int, int)>();

        // The project's layer collision matrix.
        public static void IgnoreLayerCollision(int layer1, int layer2)
        {
            ignored.Add((layer1, layer2));
            ignored.Add((layer2, layer1));
        }

        // Before bodies move: a collider new to the scene (or back in it) starts where it stands.
        internal static void Place(List<GameObject> live)
        {
            foreach (var c in Active(live).Where(c => !present.Contains(c))) c.lastPosition = c.transform.position;
        }

        static IEnumerable<Collider> Active(IEnumerable<GameObject> live) =>
            live.SelectMany(g => g.components.OfType<Collider>()).Where(c => c.enabled);

        // After Update: every pair with a Rigidbody on one side, each tested along what it moved.
        internal static void Step(List<GameObject> live)
        {
            var all = Active(live).ToList();
            var met = new List<(float time, (Collider, Collider) pair)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    Rigidbody ra = a.Body, rb = b.Body;
                    if (ra == null && rb == null || ra == rb || ignored.Contains((a.gameObject.layer, b.gameObject.layer))) continue;
                    float time = Touch(a, b);
                    if (time > 1) continue;
                    // the moving body hears of the contact first
                    met.Add((time, ra != null && (a.transform.position - a.lastPosition).sqrMagnitude >= (b.transform.position - b.lastPosition).sqrMagnitude || rb == null ? (a, b) : (b, a)));
                }
            var now = new HashSet<(Collider, Collider)>();
            // in the order they are met along the paths; an object that an earlier contact deactivated meets nothing more
            foreach (var (_, pair) in met.OrderBy(m => m.time))
            {
                if (!pair.Item1.gameObject.activeInHierarchy || !pair.Item2.gameObject.activeInHierarchy) continue;
                now.Add(pair);
                var back = (pair.Item2, pair.Item1);
                bool trigger = pair.Item1.isTrigger || pair.Item2.isTrigger;
                bool known = contacts.Contains(pair) || contacts.Contains(back);
                // A solid contact that is already known sends nothing, so there is no
                // OnCollisionStay, and one that ends sends no OnCollisionExit; Unity sends both.
                if (!trigger && known) continue;
                string message = !trigger ? "OnCollisionEnter" : known ? "OnTriggerStay" : "OnTriggerEnter";
                Tell(pair.Item1, pair.Item2, message, trigger);
                Tell(pair.Item2, pair.Item1, message, trigger);
            }
            foreach (var pair in contacts.Where(p => !now.Contains(p) && !now.Contains((p.Item2, p.Item1))))
                if ((pair.Item1.isTrigger || pair.Item2.isTrigger) && pair.Item1.gameObject.activeInHierarchy && pair.Item2.gameObject.activeInHierarchy)
                {
                    Tell(pair.Item1, pair.Item2, "OnTriggerExit", true);
                    Tell(pair.Item2, pair.Item1, "OnTriggerExit", true);
                }
            contacts = now;
            foreach (var c in all) c.lastPosition = c.transform.position;
            present = new HashSet<Collider>(all);
        }

        static void Tell(Collider to, Collider other, string message, bool trigger)
        {
            if (to.destroyed) return;
            Engine.SendMessage(to.gameObject, message, trigger ? other : new Collision { collider = other });
        }

        // When in the frame (0 to 1) the two spheres first touch, both moving straight; infinity if they don't.
        static float Touch(Collider a, Collider b)
        {
            Vector3 start = a.lastPosition - b.lastPosition, end = a.transform.position - b.transform.position;
            var d = end - start;
            double r = a.Radius + b.Radius, apart = Dot(start, start) - r * r, along = Dot(start, d), moved = Dot(d, d);
            if (apart <= 0) return 0;
            double disc = along * along - moved * apart;
            if (along >= 0 || disc < 0) return float.PositiveInfinity;
            double t = (-along - Math.Sqrt(disc)) / moved;
            return t <= 1 ? (float)t : float.PositiveInfinity;
        }

        static double Dot(Vector3 u, Vector3 v) => (double)u.x * v.x + (double)u.y * v.y + (double)u.z * v.z;

        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = default;
            double best = double.MaxValue;
            // the project's physics settings: queries do not hit triggers; layer 2 is Ignore Raycast
            foreach (var c in Active(Engine.Live()).Where(c => !c.isTrigger && c.gameObject.layer != 2))
            {
                var center = c.transform.position;
                double ox = ray.origin.x - center.x, oy = ray.origin.y - center.y, oz = ray.origin.z - center.z;
                double b = ox * ray.direction.x + oy * ray.direction.y + oz * ray.direction.z;
                double disc = b * b - (ox * ox + oy * oy + oz * oz - (double)c.Radius * c.Radius);
                if (disc < 0) continue;
                double t = -b - Math.Sqrt(disc);
                // From inside a sphere the ray hits its far side, while Unity's Raycast does not
                // detect a collider that its origin is inside.
                if (t < 0) t = -b + Math.Sqrt(disc);
                if (t < 0 || t >= best) continue;
                best = t;
                hitInfo = new RaycastHit { collider = c, point = ray.origin + ray.direction * (float)t };
            }
            return best < double.MaxValue;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask) =>
            Active(Engine.Live()).Where(c => (layerMask & (1 << c.gameObject.layer)) != 0 && Vector3.Distance(c.transform.position, position) <= radius + c.Radius).ToArray();
    }
}
