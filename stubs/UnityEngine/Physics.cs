// A plain stand-in for the Unity engine: box physics, triggers, raycasts and layers.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode
    {
        Impulse
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float drag;
        public bool useGravity = true;
        public bool isKinematic;

        public Vector3 position => transform.position;

        public void MovePosition(Vector3 position)
        {
            // Moves the transform at once, while Unity applies MovePosition at the next physics
            // step.
            transform.position = position;
        }

        public void MoveRotation(Quaternion rot)
        {
            transform.rotation = rot;
        }

        public void AddForce(Vector3 force, ForceMode mode)
        {
            velocity += force;
        }
    }

    public class Collider : Component
    {
        public Vector3 size = Vector3.one;
        public bool isTrigger;

        internal Vector3 min => transform.position - size * 0.5f;

        internal Vector3 max => transform.position + size * 0.5f;

        internal bool Holds(Vector3 point, float margin = 0)
        {
            for (int i = 0; i < 3; i++)
            {
                if (point[i] <= min[i] - margin || point[i] >= max[i] + margin)
                {
                    return false;
                }
            }
            return true;
        }
    }

    public class BoxCollider : Collider
    {
    }

    public struct RaycastHit
    {
        public float distance;
        public Vector2 textureCoord;
    }

    public struct LayerMask
    {
        public static readonly string[] names = new string[32];
        public int value;

        public static int NameToLayer(string layerName)
        {
            return Array.IndexOf(names, layerName);
        }

        public static implicit operator int(LayerMask mask)
        {
            return mask.value;
        }

        public static implicit operator LayerMask(int value)
        {
            return new LayerMask { value = value };
        }
    }

    public static class Physics
    {
        internal static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        static Collider[] Colliders()
        {
            return Object.FindObjectsOfType<Collider>();
        }

        internal static void Step()
        {
            var colliders = Colliders();
            foreach (var body in Object.FindObjectsOfType<Rigidbody>().Where(b => !b.isKinematic))
            {
                if (body.useGravity)
                {
                    body.velocity.y -= 9.81f * Time.fixedDeltaTime;
                }
                body.velocity *= Mathf.Max(0, 1 - body.drag * Time.fixedDeltaTime);
                var position = body.transform.position + body.velocity * Time.fixedDeltaTime;
                var own = body.GetComponent<Collider>();
                var half = own == null || own.isTrigger ? 0 : own.size.y * 0.5f;
                // Only the top faces of solid boxes stop a falling solid body, and sides are
                // passed through. Unity resolves contact on every face.
                foreach (var other in colliders.Where(c => half > 0 && !c.isTrigger && c.gameObject != body.gameObject))
                {
                    var top = other.max.y;
                    var under = new Vector3(position.x, top - 0.001f, position.z);
                    if (position.y >= top && position.y - half < top && other.Holds(under, own.size.x * 0.5f))
                    {
                        position.y = top + half;
                        body.velocity.y = Mathf.Max(body.velocity.y, 0);
                    }
                }
                body.transform.position = position;
            }
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Length; i++)
            {
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    var pair = (colliders[i], colliders[j]);
                    // Trigger pairs here need no Rigidbody and raise only OnTriggerEnter. Unity
                    // requires a Rigidbody on one side and also sends OnTriggerStay and
                    // OnTriggerExit.
                    if ((pair.Item1.isTrigger || pair.Item2.isTrigger) && pair.Item1.gameObject != pair.Item2.gameObject && Overlap(pair.Item1, pair.Item2))
                    {
                        now.Add(pair);
                    }
                }
            }
            foreach (var (a, b) in now.Except(touching).ToList())
            {
                Enter(a, b);
                Enter(b, a);
            }
            touching = now;
        }

        static void Enter(Collider self, Collider other)
        {
            foreach (var behaviour in self.gameObject._components.OfType<MonoBehaviour>())
            {
                Engine.Send(behaviour, "OnTriggerEnter", other);
            }
        }

        static bool Overlap(Collider a, Collider b)
        {
            for (int i = 0; i < 3; i++)
            {
                if (a.max[i] <= b.min[i] || b.max[i] <= a.min[i])
                {
                    return false;
                }
            }
            return true;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance)
        {
            return Raycast(origin, direction, out _, maxDistance, ~0);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit { distance = float.PositiveInfinity };
            direction = direction.normalized;
            foreach (var collider in Colliders().Where(c => ((1 << c.gameObject.layer) & layerMask) != 0 && !c.Holds(origin)))
            {
                float near = 0, far = maxDistance;
                for (int i = 0; i < 3; i++)
                {
                    if (Mathf.Abs(direction[i]) < 1e-6f)
                    {
                        near = origin[i] < collider.min[i] || origin[i] > collider.max[i] ? float.PositiveInfinity : near;
                        continue;
                    }
                    var t1 = (collider.min[i] - origin[i]) / direction[i];
                    var t2 = (collider.max[i] - origin[i]) / direction[i];
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (near <= far && near < hitInfo.distance)
                {
                    var point = origin + direction * near;
                    hitInfo.distance = near;
                    // Here textureCoord is the hit point's x and z fraction across the box. Unity
                    // fills it only for MeshCollider hits and gives zero for boxes.
                    hitInfo.textureCoord = new Vector2((point.x - collider.min.x) / collider.size.x, (point.z - collider.min.z) / collider.size.z);
                }
            }
            return hitInfo.distance < float.PositiveInfinity;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            return Colliders().Where(c =>
            {
                var nearest = new Vector3(Mathf.Clamp(position.x, c.min.x, c.max.x), Mathf.Clamp(position.y, c.min.y, c.max.y), Mathf.Clamp(position.z, c.min.z, c.max.z));
                return (nearest - position).magnitude <= radius;
            }).ToArray();
        }
    }
}
