// A plain stand-in for Unity's engine: rigidbodies, colliders, rays and the physics step. Bodies fall
// and move by their velocities; there are no contacts or collision response beyond triggers.
using System;

namespace UnityEngine
{
    public enum ForceMode { Force, Acceleration }

    public enum PhysicMaterialCombine { Average, Minimum }

    public class PhysicMaterial : Object
    {
        public float dynamicFriction, staticFriction, dynamicFriction2, staticFriction2, bounciness;
        public Vector3 frictionDirection2;
        public PhysicMaterialCombine frictionCombine, bounceCombine;
    }

    public struct Ray
    {
        public Vector3 origin;
        Vector3 dir;

        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; dir = direction.normalized; }

        public Vector3 direction { get { return dir; } set { dir = value.normalized; } }
    }

    public struct RaycastHit
    {
        public Vector3 point, normal;
        public float distance;
        public Collider collider;
    }

    public struct WheelHit
    {
        public Vector3 normal;
    }

    public struct Bounds
    {
        public Vector3 center, extents;

        internal bool Intersects(Bounds other)
        {
            return Mathf.Abs(center.x - other.center.x) <= extents.x + other.extents.x
                && Mathf.Abs(center.y - other.center.y) <= extents.y + other.extents.y
                && Mathf.Abs(center.z - other.center.z) <= extents.z + other.extents.z;
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        /// <summary>Radians per second.</summary>
        public Vector3 angularVelocity;
        public Vector3 centerOfMass;
        public float mass = 1;
        public bool isKinematic;

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            velocity += (mode == ForceMode.Acceleration ? force : force / mass) * Time.fixedDeltaTime;
        }

        public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode = ForceMode.Force) { AddForce(force, mode); }

        public Vector3 GetPointVelocity(Vector3 worldPoint)
        {
            return velocity + Vector3.Cross(angularVelocity, worldPoint - transform.TransformPoint(centerOfMass));
        }

        public void MovePosition(Vector3 position) { transform.position = position; }

        public void MoveRotation(Quaternion rotation) { transform.rotation = rotation; }
    }

    public abstract class Collider : Component
    {
        public bool isTrigger;
        public PhysicMaterial material;
        public Vector3 center;

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                    if (t.rigidbody) return t.rigidbody;
                return null;
            }
        }

        /// <summary>Half sizes of the collider's box along its own axes.</summary>
        internal abstract Vector3 HalfSize();

        internal virtual bool Round() { return false; }

        public Bounds bounds
        {
            get
            {
                Vector3 h = HalfSize();
                if (Round()) return new Bounds { center = transform.TransformPoint(center), extents = h };
                Vector3 r = transform.right, u = transform.up, f = transform.forward, e = Vector3.zero;
                for (int i = 0; i < 3; i++) e[i] = Mathf.Abs(r[i]) * h.x + Mathf.Abs(u[i]) * h.y + Mathf.Abs(f[i]) * h.z;
                return new Bounds { center = transform.TransformPoint(center), extents = e };
            }
        }

        /// <summary>A ray that starts inside the collider misses it.</summary>
        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            Vector3 c = transform.TransformPoint(center), h = HalfSize();
            float t;
            Vector3 normal;
            if (Round())
            {
                Vector3 m = ray.origin - c;
                float b = Vector3.Dot(m, ray.direction), q = m.sqrMagnitude - h.x * h.x;
                if (q <= 0 || b > 0 || b * b - q < 0) return false;
                t = -b - (float)Math.Sqrt(b * b - q);
                normal = (ray.origin + ray.direction * t - c).normalized;
            }
            else
            {
                Quaternion inverse = Quaternion.Inverse(transform.rotation);
                Vector3 o = inverse * (ray.origin - c), d = inverse * ray.direction, n = Vector3.zero;
                float near = float.NegativeInfinity, far = float.PositiveInfinity;
                for (int i = 0; i < 3; i++)
                {
                    if (Mathf.Abs(d[i]) < 1e-8f)
                    {
                        if (Mathf.Abs(o[i]) > h[i]) return false;
                        continue;
                    }
                    float t1 = (-h[i] - o[i]) / d[i], t2 = (h[i] - o[i]) / d[i];
                    if (Mathf.Min(t1, t2) > near) { near = Mathf.Min(t1, t2); n = Vector3.zero; n[i] = d[i] > 0 ? -1 : 1; }
                    far = Mathf.Min(far, Mathf.Max(t1, t2));
                }
                if (near > far || near < 0) return false;
                t = near;
                normal = transform.rotation * n;
            }
            if (t > maxDistance) return false;
            hitInfo = new RaycastHit { point = ray.origin + ray.direction * t, normal = normal, distance = t, collider = this };
            return true;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = new Vector3(1, 1, 1);

        internal override Vector3 HalfSize() { return size * 0.5f; }
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;

        internal override Vector3 HalfSize() { return new Vector3(radius, radius, radius); }
        internal override bool Round() { return true; }
    }

    /// <summary>Along its local Y; rays and bounds treat it as its box.</summary>
    public class CapsuleCollider : Collider
    {
        public float radius = 0.5f;
        public float height = 2;

        internal override Vector3 HalfSize() { return new Vector3(radius, Mathf.Max(height * 0.5f, radius), radius); }
    }

    public class WheelCollider : Collider
    {
        public float radius = 0.5f;
        public float suspensionDistance = 0.1f;
        public float steerAngle;

        internal override Vector3 HalfSize() { return new Vector3(radius, radius, radius); }
        internal override bool Round() { return true; }

        /// <summary>A ray down from the wheel's centre, radius plus suspensionDistance long, hits a collider outside its own body.</summary>
        public bool GetGroundHit(out WheelHit hit)
        {
            hit = new WheelHit();
            RaycastHit ground;
            if (!Physics.Cast(new Ray(transform.TransformPoint(center), -transform.up), out ground, radius + suspensionDistance, attachedRigidbody)) return false;
            hit = new WheelHit { normal = ground.normal };
            return true;
        }

        public bool isGrounded { get { WheelHit hit; return GetGroundHit(out hit); } }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);

        /// <summary>The nearest hit on a collider that is not a trigger.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance)
        {
            return Cast(new Ray(origin, direction), out hitInfo, distance, null);
        }

        internal static bool Cast(Ray ray, out RaycastHit hitInfo, float distance, Rigidbody skip)
        {
            hitInfo = new RaycastHit();
            bool found = false;
            foreach (Collider c in Colliders())
            {
                RaycastHit hit;
                if (c.isTrigger || skip != null && c.attachedRigidbody == skip || !c.Raycast(ray, out hit, distance)) continue;
                if (!found || hit.distance < hitInfo.distance) hitInfo = hit;
                found = true;
            }
            return found;
        }

        static Collider[] Colliders()
        {
            return Array.ConvertAll(Object.FindObjectsOfType(typeof(Collider)), o => (Collider)o);
        }

        /// <summary>
        /// Moves each body, then sends OnTriggerStay to every trigger that overlaps another collider,
        /// and to that collider's rigidbody's object.
        /// </summary>
        internal static void Step(float dt)
        {
            Collider[] colliders = Colliders();
            foreach (GameObject go in GameObject.scene.ToArray())
            {
                Rigidbody body = go.rigidbody;
                if (!go.activeInHierarchy || !body || body.isKinematic) continue;
                bool held = false;
                foreach (Collider c in colliders)
                    if (c is WheelCollider && c.attachedRigidbody == body && ((WheelCollider)c).isGrounded) held = true;
                if (!held) body.velocity += gravity * dt;
                else if (body.velocity.y < 0) body.velocity.y = 0;
                go.transform.position += body.velocity * dt;
                if (body.angularVelocity.sqrMagnitude > 0)
                    go.transform.rotation = Quaternion.AngleAxis(body.angularVelocity.magnitude * Mathf.Rad2Deg * dt, body.angularVelocity) * go.transform.rotation;
            }
            colliders = Colliders();
            foreach (Collider trigger in colliders)
                foreach (Collider other in colliders)
                {
                    if (!trigger.isTrigger || other == trigger || !trigger || !other || !trigger.bounds.Intersects(other.bounds)) continue;
                    trigger.gameObject.SendMessage("OnTriggerStay", other);
                    if (other.attachedRigidbody) other.attachedRigidbody.gameObject.SendMessage("OnTriggerStay", trigger);
                }
        }
    }
}
