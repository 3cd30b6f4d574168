// Stand-in for the Unity engine's physics, plain: every collider is an axis-aligned box, triggers
// send their messages once a frame, and the character controller walks over a flat floor at y = 0.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum QueryTriggerInteraction { UseGlobal, Ignore, Collide }

    [Flags]
    public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

    public struct LayerMask
    {
        // The project's layers: the engine's built-in ones and "Hole in the wall".
        static readonly Dictionary<string, int> s_layers = new Dictionary<string, int>
        {
            { "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 },
            { "Hole in the wall", 8 }
        };

        public int value;

        public static implicit operator int(LayerMask mask) { return mask.value; }
        public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }

        public static int NameToLayer(string layerName)
        {
            return s_layers.TryGetValue(layerName, out int layer) ? layer : -1;
        }

        public static int GetMask(params string[] layerNames)
        {
            return layerNames.Select(NameToLayer).Where(l => l >= 0).Aggregate(0, (mask, l) => mask | 1 << l);
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        internal virtual Vector3 Center { get { return transform.position; } }
        internal virtual Vector3 Size { get { return Vector3.one; } }

        internal bool Contains(Vector3 p)
        {
            Vector3 min = Center - Size / 2, max = Center + Size / 2;
            return p.x > min.x && p.x < max.x && p.y > min.y && p.y < max.y && p.z > min.z && p.z < max.z;
        }

        internal bool Overlaps(Vector3 center, Vector3 half)
        {
            Vector3 d = Center - center, h = Size / 2 + half;
            return Math.Abs(d.x) < h.x && Math.Abs(d.y) < h.y && Math.Abs(d.z) < h.z;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal override Vector3 Center { get { return transform.position + center; } }
        internal override Vector3 Size { get { return size; } }
    }

    public class CharacterController : Collider
    {
        public float radius = 0.5f;
        public float height = 2;
        public bool isGrounded { get; private set; }
        public CollisionFlags collisionFlags { get; private set; }

        internal override Vector3 Size { get { return new Vector3(radius * 2, height, radius * 2); } }

        /// <summary>
        /// Ignores every collider and stops only at the floor y = 0 in this stub, unlike Unity,
        /// which blocks and slides the controller along colliders.
        /// </summary>
        public CollisionFlags Move(Vector3 motion)
        {
            Vector3 p = transform.position + motion;
            isGrounded = p.y - height / 2 <= 0;
            if (isGrounded)
            {
                p.y = height / 2;
            }
            transform.position = p;
            collisionFlags = isGrounded ? CollisionFlags.Below : CollisionFlags.None;
            return collisionFlags;
        }
    }

    public class FixedJoint : Component
    {
        public bool enableCollision;
    }

    public struct RaycastHit
    {
        public Collider collider;
        public float distance;
        public Transform transform { get { return collider.transform; } }
    }

    public static class Physics
    {
        static HashSet<(Collider, Collider)> s_touching = new HashSet<(Collider, Collider)>();

        static List<Collider> Colliders()
        {
            return Engine.ActiveComponents().OfType<Collider>().Where(c => c.enabled).ToList();
        }

        static bool InMask(Collider c, int mask, QueryTriggerInteraction query)
        {
            return (mask & 1 << c.gameObject.layer) != 0 && !(c.isTrigger && query == QueryTriggerInteraction.Ignore);
        }

        // The nearest box on the ray; a box around the origin is not hit.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            hitInfo = default(RaycastHit);
            Vector3 d = direction.normalized;
            float best = float.MaxValue;
            foreach (Collider c in Colliders())
            {
                if (!InMask(c, layerMask, queryTriggerInteraction) || c.Contains(origin))
                {
                    continue;
                }
                Vector3 min = c.Center - c.Size / 2, max = c.Center + c.Size / 2;
                float near = 0, far = maxDistance;
                if (Slab(origin.x, d.x, min.x, max.x, ref near, ref far) && Slab(origin.y, d.y, min.y, max.y, ref near, ref far)
                    && Slab(origin.z, d.z, min.z, max.z, ref near, ref far) && near < best)
                {
                    best = near;
                    hitInfo = new RaycastHit { collider = c, distance = near };
                }
            }
            return hitInfo.collider != null;
        }

        static bool Slab(float o, float d, float min, float max, ref float near, ref float far)
        {
            if (Math.Abs(d) < 1e-8f)
            {
                return o >= min && o <= max;
            }
            float t1 = (min - o) / d, t2 = (max - o) / d;
            near = Math.Max(near, Math.Min(t1, t2));
            far = Math.Min(far, Math.Max(t1, t2));
            return near <= far;
        }

        /// <summary>
        /// The orientation is ignored here, so every box is tested axis-aligned, unlike Unity,
        /// which rotates the box by it.
        /// </summary>
        public static bool CheckBox(Vector3 center, Vector3 halfExtents, Quaternion orientation, int layermask, QueryTriggerInteraction queryTriggerInteraction)
        {
            return Colliders().Any(c => InMask(c, layermask, queryTriggerInteraction) && c.Overlaps(center, halfExtents));
        }

        // Each frame: OnTriggerEnter for new overlaps, OnTriggerStay for all, OnTriggerExit for ended ones.
        internal static void Step()
        {
            List<Collider> colliders = Colliders().OrderBy(c => c.m_id).ToList();
            var touching = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    // No Rigidbody is needed on either side here, unlike Unity, which sends
                    // trigger messages only when one of the pair has a Rigidbody or
                    // CharacterController.
                    if ((a.isTrigger || b.isTrigger) && a.gameObject != b.gameObject && a.Overlaps(b.Center, b.Size / 2))
                    {
                        touching.Add((a, b));
                    }
                }
            }
            foreach (var pair in touching.Where(p => !s_touching.Contains(p)).ToList())
            {
                Send(pair, "OnTriggerEnter");
            }
            foreach (var pair in touching)
            {
                Send(pair, "OnTriggerStay");
            }
            foreach (var pair in s_touching.Where(p => !touching.Contains(p)).ToList())
            {
                if (colliders.Contains(pair.Item1) && colliders.Contains(pair.Item2))
                {
                    Send(pair, "OnTriggerExit");
                }
            }
            s_touching = touching;
        }

        static void Send((Collider a, Collider b) pair, string message)
        {
            if (Object.Alive(pair.a) && Object.Alive(pair.b))
            {
                Engine.SendTo(pair.a.gameObject, message, pair.b);
                Engine.SendTo(pair.b.gameObject, message, pair.a);
            }
        }

        internal static void Clear()
        {
            s_touching.Clear();
        }
    }
}
