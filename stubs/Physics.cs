// Stand-in for Unity's transforms, physics (axis-aligned boxes, no gravity) and cameras.
// Written from what the game's scripts call; it is not Unity.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Transform : Component
    {
        private Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent => parentTransform;

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            Vector3 p = position;
            Quaternion r = rotation;
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            if (worldPositionStays) SetPositionAndRotation(p, r);
        }

        /// <summary>
        /// This position ignores localScale. Unity's world position scales each local position by
        /// the parents' scale.
        /// </summary>
        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public Vector3 eulerAngles => rotation.eulerAngles;
        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 right => rotation * Vector3.right;

        public void Translate(Vector3 translation) => position += rotation * translation;
        public void Rotate(float x, float y, float z) => localRotation = localRotation * Quaternion.Euler(x, y, z);

        public void SetPositionAndRotation(Vector3 newPosition, Quaternion newRotation)
        {
            position = newPosition;
            rotation = newRotation;
        }
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int mask) => new LayerMask { value = mask };
    }

    public class Collider : Component
    {
        internal Rigidbody attachedRigidbody
        {
            get
            {
                for (var t = transform; t != null; t = t.parent)
                    if (t.GetComponent<Rigidbody>() is Rigidbody rb) return rb;
                return null;
            }
        }
    }

    /// <summary>An axis-aligned box around its object's position.</summary>
    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        /// <summary>
        /// These bounds ignore rotation and scale, so the box stays axis-aligned at its set size.
        /// Unity's BoxCollider turns and scales with its transform.
        /// </summary>
        internal Vector3 Min => transform.position + center - size / 2;
        internal Vector3 Max => transform.position + center + size / 2;
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public Transform transform => collider.transform;
    }

    public struct ContactPoint
    {
        public Vector3 point;
    }

    public class Collision
    {
        public Vector3 relativeVelocity;
        internal ContactPoint contact;
        /// <summary>
        /// The index is ignored here and the single contact set by Step is returned. Unity returns
        /// the contact at the given index.
        /// </summary>
        public ContactPoint GetContact(int index) => contact;
    }

    public static class Physics
    {
        internal static HashSet<(BoxCollider, BoxCollider)> touching = new HashSet<(BoxCollider, BoxCollider)>();

        private static List<BoxCollider> Colliders() =>
            Object.FindObjectsByType<BoxCollider>(FindObjectsInactive.Exclude, FindObjectsSortMode.None).ToList();

        /// <summary>The nearest collider on a layer of the mask that the ray enters within maxDistance.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            float best = maxDistance;
            foreach (var c in Colliders().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0))
            {
                float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
                float[] min = { c.Min.x, c.Min.y, c.Min.z }, max = { c.Max.x, c.Max.y, c.Max.z };
                float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
                for (int i = 0; i < 3; i++)
                {
                    if (MathF.Abs(d[i]) < 1e-8f)
                    {
                        if (o[i] < min[i] || o[i] > max[i]) exit = float.NegativeInfinity;
                        continue;
                    }
                    float a = (min[i] - o[i]) / d[i], b = (max[i] - o[i]) / d[i];
                    enter = MathF.Max(enter, MathF.Min(a, b));
                    exit = MathF.Min(exit, MathF.Max(a, b));
                }
                if (enter <= exit && enter >= 0 && enter <= best)
                {
                    best = enter;
                    hitInfo = new RaycastHit { collider = c, point = ray.origin + ray.direction * enter };
                }
            }
            return hitInfo.collider != null;
        }

        /// <summary>Moves the rigidbodies, then sends OnCollisionEnter for each pair that starts to overlap.</summary>
        internal static void Step(float dt)
        {
            foreach (var rb in Object.FindObjectsByType<Rigidbody>(FindObjectsInactive.Exclude, FindObjectsSortMode.None))
                rb.transform.position += rb.velocity * dt;
            var colliders = Colliders();
            var now = new HashSet<(BoxCollider, BoxCollider)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    BoxCollider a = colliders[i], b = colliders[j];
                    Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    if (ra == rb || !(a.Min.x < b.Max.x && b.Min.x < a.Max.x && a.Min.y < b.Max.y && b.Min.y < a.Max.y && a.Min.z < b.Max.z && b.Min.z < a.Max.z))
                        continue;
                    now.Add((a, b));
                    if (touching.Contains((a, b))) continue;
                    var velocity = (ra == null ? Vector3.zero : ra.velocity) - (rb == null ? Vector3.zero : rb.velocity);
                    var contact = new ContactPoint { point = (a.transform.position + a.center + b.transform.position + b.center) / 2 };
                    Collide(a.gameObject, velocity, contact);
                    Collide(b.gameObject, -velocity, contact);
                }
            touching = now;
        }

        private static void Collide(GameObject target, Vector3 relativeVelocity, ContactPoint contact)
        {
            foreach (var mb in target.components.OfType<MonoBehaviour>().ToList())
                Engine.Call(mb, "OnCollisionEnter", new Collision { relativeVelocity = relativeVelocity, contact = contact });
        }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;

        public static Camera main => Object.FindObjectsByType<Camera>(FindObjectsInactive.Exclude, FindObjectsSortMode.None)
            .FirstOrDefault(c => c.enabled && c.tag == "MainCamera");

        private Vector3 Direction(Vector3 screen)
        {
            float scale = MathF.Tan(fieldOfView * Mathf.Deg2Rad / 2) / (Screen.height / 2f);
            return new Vector3((screen.x - Screen.width / 2f) * scale, (screen.y - Screen.height / 2f) * scale, 1);
        }

        public Ray ScreenPointToRay(Vector3 screen) => new Ray(transform.position, transform.rotation * Direction(screen));
        public Vector3 ScreenToWorldPoint(Vector3 screen) => transform.position + transform.rotation * (Direction(screen) * screen.z);
    }

    public static class Screen
    {
        /// <summary>
        /// The screen size is fixed at 1920 by 1080 here, while Unity reports the actual screen or
        /// window size.
        /// </summary>
        public static int width => 1920;
        public static int height => 1080;
    }
}
