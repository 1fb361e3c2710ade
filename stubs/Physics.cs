// Stand-in for the Unity engine: rigidbodies that move by their velocity, box and sphere colliders
// (axis-aligned, sized by the object's scale), contact messages and raycasts. No gravity and no
// collision response.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        /// <summary>
        /// This field is read nowhere in this physics, which never rotates a body; in Unity it
        /// stops collisions from turning the body.
        /// </summary>
        public bool freezeRotation;
    }

    public class Collider : Component
    {
        public bool isTrigger;

        internal Vector3 center => transform.position;
        /// <summary>
        /// Extents come from the object's own localScale only; Unity's colliders have their own
        /// size and centre and also take in the parents' scale.
        /// </summary>
        internal Vector3 half => transform.localScale / 2;
        internal float radius => MathF.Max(half.x, MathF.Max(half.y, half.z));

        // The point of this collider nearest to p.
        internal Vector3 Closest(Vector3 p)
        {
            if (this is SphereCollider)
            {
                Vector3 gap = p - center;
                return gap.magnitude <= radius ? p : center + gap.normalized * radius;
            }
            return new Vector3(Math.Clamp(p.x, center.x - half.x, center.x + half.x),
                Math.Clamp(p.y, center.y - half.y, center.y + half.y),
                Math.Clamp(p.z, center.z - half.z, center.z + half.z));
        }

        internal static bool Overlap(Collider a, Collider b)
        {
            if (b is SphereCollider)
            {
                (a, b) = (b, a);
            }
            if (a is SphereCollider)
            {
                return (a.center - b.Closest(a.center)).magnitude < a.radius;
            }
            Vector3 gap = a.center - b.center;
            Vector3 reach = a.half + b.half;
            return Math.Abs(gap.x) < reach.x && Math.Abs(gap.y) < reach.y && Math.Abs(gap.z) < reach.z;
        }

        // Distance along a unit ray to this collider, or -1 when it misses or starts inside.
        internal float Hit(Vector3 origin, Vector3 direction)
        {
            if (this is SphereCollider)
            {
                Vector3 o = origin - center;
                float b = Vector3.Dot(o, direction);
                float disc = b * b - Vector3.Dot(o, o) + radius * radius;
                return disc < 0 ? -1 : -b - MathF.Sqrt(disc);
            }
            float near = float.NegativeInfinity;
            float far = float.PositiveInfinity;
            for (int axis = 0; axis < 3; axis++)
            {
                float start = axis == 0 ? origin.x : axis == 1 ? origin.y : origin.z;
                float step = axis == 0 ? direction.x : axis == 1 ? direction.y : direction.z;
                float c = axis == 0 ? center.x : axis == 1 ? center.y : center.z;
                float h = axis == 0 ? half.x : axis == 1 ? half.y : half.z;
                float t1 = (c - h - start) / step;
                float t2 = (c + h - start) / step;
                near = MathF.Max(near, MathF.Min(t1, t2));
                far = MathF.Min(far, MathF.Max(t1, t2));
            }
            return near <= far ? near : -1;
        }
    }

    public class BoxCollider : Collider
    {
    }

    public class SphereCollider : Collider
    {
    }

    public class Collision
    {
        public GameObject gameObject;
    }

    public struct RaycastHit
    {
        public Transform transform;
        public float distance;
    }

    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public static class Physics
    {
        internal static readonly HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

        static List<T> All<T>() where T : Component
        {
            return Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToList();
        }

        // The nearest collider on the mask's layers within the distance.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            direction = direction.normalized;
            foreach (Collider collider in All<Collider>().Where(c => (layerMask & 1 << c.gameObject.layer) != 0))
            {
                float distance = collider.Hit(origin, direction);
                if (distance >= 0 && distance <= maxDistance && (hitInfo.transform == null || distance < hitInfo.distance))
                {
                    hitInfo = new RaycastHit { transform = collider.transform, distance = distance };
                }
            }
            return hitInfo.transform != null;
        }

        // Moves each rigidbody, then tells both objects of each first contact, once until they part.
        internal static void Step()
        {
            foreach (Rigidbody body in All<Rigidbody>())
            {
                body.transform.position += body.velocity * Time.deltaTime;
            }
            List<Collider> colliders = All<Collider>();
            contacts.RemoveWhere(pair => pair.Item1.destroyed || pair.Item2.destroyed);
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i];
                    Collider b = colliders[j];
                    if (!a.GetComponent<Rigidbody>() && !b.GetComponent<Rigidbody>())
                    {
                        continue;
                    }
                    if (!Collider.Overlap(a, b))
                    {
                        // Parting only forgets the pair: no OnTriggerExit or OnCollisionExit is
                        // sent, unlike Unity.
                        contacts.Remove((a, b));
                    }
                    else if (contacts.Add((a, b)))
                    {
                        Touch(a, b);
                        Touch(b, a);
                    }
                }
            }
        }

        static void Touch(Collider self, Collider other)
        {
            foreach (MonoBehaviour script in self.gameObject.components.OfType<MonoBehaviour>().ToList())
            {
                if (self.isTrigger || other.isTrigger)
                {
                    Engine.Send(script, "OnTriggerEnter", other);
                }
                else
                {
                    Engine.Send(script, "OnCollisionEnter", new Collision { gameObject = other.gameObject });
                }
            }
        }
    }
}
