// Stand-in for Unity's physics, camera, input and navigation: sphere colliders, rays, rigidbodies
// moving by their velocity (no gravity), a camera looking straight down, a click, and an agent
// walking straight to its destination. No physics or navigation engine is behind these.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
    }

    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction / direction.magnitude;
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Transform transform => collider.transform;
    }

    public class Collision
    {
        public Collider collider;
        public Transform transform => collider.transform;
    }

    public enum ForceMode
    {
        Impulse
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1;

        public void AddForce(Vector3 force, ForceMode mode)
        {
            velocity += force / mass;
        }
    }

    public static class Physics
    {
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        static List<SphereCollider> Colliders()
        {
            return Engine.Live().SelectMany(g => g.components).OfType<SphereCollider>().ToList();
        }

        static bool Touch(SphereCollider a, SphereCollider b)
        {
            return Vector3.Distance(a.transform.position, b.transform.position) <= a.radius + b.radius;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = default;
            float nearest = Mathf.Infinity;
            foreach (SphereCollider sphere in Colliders())
            {
                Vector3 toCentre = sphere.transform.position - ray.origin;
                float along = toCentre.x * ray.direction.x + toCentre.y * ray.direction.y + toCentre.z * ray.direction.z;
                float missBy = toCentre.magnitude * toCentre.magnitude - along * along;
                float distance = along - System.MathF.Sqrt(System.Math.Max(0, sphere.radius * sphere.radius - missBy));
                if (along >= 0 && missBy <= sphere.radius * sphere.radius && distance < nearest)
                {
                    nearest = distance;
                    hitInfo.collider = sphere;
                }
            }
            return hitInfo.collider != null;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            return Colliders().Where(c => Vector3.Distance(c.transform.position, position) <= radius + c.radius).ToArray();
        }

        // Moves the rigidbodies, then sends OnCollisionEnter to both sides of each new contact.
        internal static void Step()
        {
            foreach (Rigidbody body in Engine.Live().SelectMany(g => g.components).OfType<Rigidbody>().ToList())
            {
                body.transform.position += body.velocity * Time.deltaTime;
            }
            var now = new HashSet<(Collider, Collider)>();
            List<SphereCollider> all = Colliders();
            for (int i = 0; i < all.Count; i++)
            {
                for (int j = i + 1; j < all.Count; j++)
                {
                    SphereCollider a = all[i], b = all[j];
                    if ((a.GetComponent<Rigidbody>() || b.GetComponent<Rigidbody>()) && Touch(a, b) && now.Add((a, b)) && !touching.Contains((a, b)))
                    {
                        a.gameObject.components.OfType<MonoBehaviour>().ToList().ForEach(s => Engine.Send(s, "OnCollisionEnter", new Collision { collider = b }));
                        b.gameObject.components.OfType<MonoBehaviour>().ToList().ForEach(s => Engine.Send(s, "OnCollisionEnter", new Collision { collider = a }));
                    }
                }
            }
            touching = now;
        }
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// Unlike Unity, which returns the first enabled camera tagged MainCamera, this stub does
        /// not check whether the Camera is enabled; it takes the first live object with that tag
        /// that has a Camera.
        /// </summary>
        public static Camera main => Engine.Live().Where(g => g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c);

        // The camera looks straight down: a screen point (x, y) is the ray down from (x, height, y).
        public Ray ScreenPointToRay(Vector3 pos)
        {
            return new Ray(new Vector3(pos.x, transform.position.y, pos.y), new Vector3(0, -1, 0));
        }
    }

    public static class Input
    {
        internal static bool clicked;

        public static Vector3 mousePosition { get; internal set; }

        // True only in the frame after the host's click.
        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && clicked;
        }
    }
}

namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float stoppingDistance;
        public bool isStopped;
        Vector3? destination;

        public float remainingDistance => destination == null ? 0 : Vector3.Distance(transform.position, destination.Value);

        /// <summary>
        /// Always returns true with no navmesh check, whereas Unity returns false when the
        /// destination cannot be requested.
        /// </summary>
        public bool SetDestination(Vector3 target)
        {
            destination = target;
            return true;
        }

        internal void Step()
        {
            float step = System.Math.Min(speed * Time.deltaTime, remainingDistance - stoppingDistance);
            if (!isStopped && step > 0)
            {
                Vector3 way = destination.Value - transform.position;
                // The agent turns to face its way at once and moves at a constant speed. Unity's
                // agent instead turns at angularSpeed and speeds up by acceleration.
                transform.rotation = Quaternion.LookRotation(way);
                transform.position += way * (step / way.magnitude);
            }
        }
    }
}
