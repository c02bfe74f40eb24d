// Stand-in for Unity's engine API (UnityEngine), written from this game's callers and its start; not
// Unity. A perspective camera, and a simple physics: gravity, sphere bodies against axis-aligned
// boxes, triggers, bounces and raycasts.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
        /// <summary>
        /// cullingMask is held, but nothing in this stub reads it, whereas Unity's camera leaves
        /// out renderers on layers outside the mask.
        /// </summary>
        public int cullingMask = -1;

        public static Camera[] allCameras
        {
            get { return Engine.Components().OfType<Camera>().Where(c => c.enabled).ToArray(); }
        }

        public static Camera main
        {
            get { return allCameras.FirstOrDefault(c => c.tag == "MainCamera"); }
        }

        float HalfHeightAt(float depth)
        {
            return depth * Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2);
        }

        float aspect { get { return (float)Screen.width / Screen.height; } }

        /// <summary>
        /// Viewport x and y run 0..1 across the view; z is the depth in front of the camera.
        /// </summary>
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float half = HalfHeightAt(local.z);
            return new Vector3(0.5f + local.x / (2 * half * aspect), 0.5f + local.y / (2 * half), local.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 viewport)
        {
            float half = HalfHeightAt(viewport.z);
            Vector3 local = new Vector3((viewport.x - 0.5f) * 2 * half * aspect, (viewport.y - 0.5f) * 2 * half, viewport.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 ViewportToScreenPoint(Vector3 viewport)
        {
            return new Vector3(viewport.x * Screen.width, viewport.y * Screen.height, viewport.z);
        }

        public Vector3 ScreenToViewportPoint(Vector3 screen)
        {
            return new Vector3(screen.x / Screen.width, screen.y / Screen.height, screen.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            return ViewportToScreenPoint(WorldToViewportPoint(position));
        }

        public Vector3 ScreenToWorldPoint(Vector3 screen)
        {
            return ViewportToWorldPoint(ScreenToViewportPoint(screen));
        }

        public Ray ScreenPointToRay(Vector3 screen)
        {
            return new Ray(transform.position, ScreenToWorldPoint(new Vector3(screen.x, screen.y, 1)) - transform.position);
        }
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public float distance;
        public Transform transform { get { return collider.transform; } }
    }

    public class Collision
    {
        public Vector3 relativeVelocity;
        public Collider collider;
        public Transform transform { get { return collider.transform; } }
    }

    public enum ForceMode
    {
        VelocityChange = 2
    }

    public class Rigidbody : Component
    {
        internal readonly HashSet<Collider> touching = new HashSet<Collider>();

        public Vector3 velocity;
        public Vector3 angularVelocity;
        public bool isKinematic;
        public bool useGravity = true;

        public Vector3 position { get { return transform.position; } set { transform.position = value; } }
        public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }

        public void MovePosition(Vector3 position)
        {
            transform.position = position;
        }

        public void MoveRotation(Quaternion rotation)
        {
            transform.rotation = rotation;
        }

        /// <summary>
        /// Only VelocityChange is used here: the force is added to the velocity as it is.
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode)
        {
            // The mode argument is ignored and no mass is applied, so every mode acts as
            // VelocityChange in this stub; in Unity, Force and Impulse are divided by the body's
            // mass.
            velocity += force;
        }
    }

    public abstract class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        internal abstract bool Intersect(Ray ray, out float distance);
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;

        internal float worldRadius { get { Vector3 s = transform.lossyScale; return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z))); } }

        internal override bool Intersect(Ray ray, out float distance)
        {
            Vector3 toCentre = transform.position - ray.origin;
            float along = Vector3.Dot(toCentre, ray.direction);
            float gap = worldRadius * worldRadius - (toCentre.sqrMagnitude - along * along);
            distance = along - Mathf.Sqrt(Mathf.Max(gap, 0));
            return gap >= 0 && distance >= 0;
        }
    }

    /// <summary>
    /// Axis aligned: the transform's rotation is not applied.
    /// </summary>
    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        internal Vector3 min { get { return transform.TransformPoint(center) - Vector3.Scale(transform.lossyScale, size) / 2; } }
        internal Vector3 max { get { return transform.TransformPoint(center) + Vector3.Scale(transform.lossyScale, size) / 2; } }

        internal Vector3 ClosestPoint(Vector3 point)
        {
            Vector3 lo = min, hi = max;
            return new Vector3(Mathf.Clamp(point.x, lo.x, hi.x), Mathf.Clamp(point.y, lo.y, hi.y), Mathf.Clamp(point.z, lo.z, hi.z));
        }

        internal override bool Intersect(Ray ray, out float distance)
        {
            float near = 0, far = float.MaxValue;
            float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
            for (int i = 0; i < 3; i++)
            {
                if (Mathf.Abs(d[i]) < 1e-8f)
                {
                    if (o[i] < lo[i] || o[i] > hi[i])
                    {
                        near = float.MaxValue;
                    }
                    continue;
                }
                float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                near = Mathf.Max(near, Mathf.Min(t1, t2));
                far = Mathf.Min(far, Mathf.Max(t1, t2));
            }
            distance = near;
            // A ray whose origin lies inside the box hits it here at distance 0, while Unity's
            // raycasts do not detect a collider that contains the ray's origin.
            return near <= far;
        }
    }

    public static class Physics
    {
        const float BOUNCINESS = 0.5f;

        /// <summary>
        /// A body this close to a collider still touches it, so a rolling ball keeps one contact.
        /// </summary>
        const float CONTACT_OFFSET = 0.01f;

        public static Vector3 gravity = new Vector3(0, -9.81f, 0);

        static Collider[] Colliders()
        {
            return Engine.Components().OfType<Collider>().Where(c => c.enabled).ToArray();
        }

        /// <summary>
        /// The nearest collider, trigger or not, that the ray meets.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hit)
        {
            hit = new RaycastHit { distance = float.MaxValue };
            foreach (var collider in Colliders())
            {
                float distance;
                if (collider.Intersect(ray, out distance) && distance < hit.distance)
                {
                    hit = new RaycastHit { collider = collider, distance = distance };
                }
            }
            return hit.collider != null;
        }

        /// <summary>
        /// Moves every non-kinematic body under gravity in steps shorter than its radius; a body
        /// that enters a trigger gets OnTriggerEnter, and one that touches a solid box is pushed
        /// out, bounces and gets OnCollisionEnter once per contact.
        /// </summary>
        internal static void Step(float dt)
        {
            var colliders = Colliders();
            foreach (var body in Engine.Components().OfType<Rigidbody>().ToArray())
            {
                var sphere = body.GetComponent<SphereCollider>();
                if (sphere == null || !sphere.enabled)
                {
                    continue;
                }
                int steps = 1;
                if (!body.isKinematic)
                {
                    if (body.useGravity)
                    {
                        body.velocity += gravity * dt;
                    }
                    steps = 1 + (int)(body.velocity.magnitude * dt / (sphere.worldRadius / 2));
                }
                for (int i = 0; i < steps; i++)
                {
                    if (!body.isKinematic)
                    {
                        body.position += body.velocity * (dt / steps);
                    }
                    Touch(body, sphere, colliders);
                }
            }
        }

        static void Touch(Rigidbody body, SphereCollider sphere, Collider[] colliders)
        {
            var now = new HashSet<Collider>();
            // Only box colliders are tested, so two sphere bodies pass through each other in this
            // stub, while Unity also collides spheres with spheres.
            foreach (var box in colliders.OfType<BoxCollider>())
            {
                Vector3 centre = body.position;
                Vector3 away = centre - box.ClosestPoint(centre);
                float distance = away.magnitude;
                if (box.gameObject == body.gameObject || distance >= sphere.worldRadius + CONTACT_OFFSET || !box || !body)
                {
                    continue;
                }
                now.Add(box);
                bool entered = !body.touching.Contains(box);
                if (box.isTrigger)
                {
                    if (entered)
                    {
                        body.gameObject.Send("OnTriggerEnter", box, false);
                        box.gameObject.Send("OnTriggerEnter", sphere, false);
                    }
                    continue;
                }
                if (body.isKinematic)
                {
                    continue;
                }
                Vector3 normal = distance > 1e-6f ? away / distance : Vector3.up;
                body.position += normal * Mathf.Max(0, sphere.worldRadius - distance);
                Vector3 before = body.velocity;
                float approach = Vector3.Dot(before, normal);
                if (approach < 0)
                {
                    // A resting contact stops instead of bouncing, so a ball lying on the ground keeps still.
                    body.velocity = before - (approach < -1 ? 1 + BOUNCINESS : 1) * approach * normal;
                }
                if (entered)
                {
                    // The message goes only to the body's object, while Unity also sends
                    // OnCollisionEnter to the box's object; this stub sends no OnCollisionStay,
                    // OnCollisionExit or OnTriggerExit, which Unity does.
                    body.gameObject.Send("OnCollisionEnter", new Collision { relativeVelocity = before, collider = box }, false);
                }
            }
            body.touching.Clear();
            body.touching.UnionWith(now);
        }
    }
}
