// Stand-in for the Unity engine (UnityEngine): colliders, ray casts against them, layers and rigid bodies.
using System;
using System.Collections;
using System.Collections.Generic;
namespace UnityEngine
{
    public struct LayerMask
    {
        static readonly string[] builtInLayers = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };

        public int value { get; set; }

        public static implicit operator int(LayerMask mask) { return mask.value; }
        public static implicit operator LayerMask(int intVal) { return new LayerMask { value = intVal }; }

        // The built-in layers; a name the project does not define gives -1.
        public static int NameToLayer(string layerName)
        {
            int index = Array.IndexOf(builtInLayers, layerName);
            return string.IsNullOrEmpty(layerName) ? -1 : index;
        }
    }

    public class Collider : Component
    {
        // Colliders on live objects, the ones ray casts can hit.
        internal static readonly List<Collider> live = new List<Collider>();

        internal override IList LiveList
        {
            get { return live; }
        }

        // The box the collider fills, in the object's own space.
        internal virtual void LocalBox(out Vector3 center, out Vector3 extents)
        {
            center = Vector3.zero;
            extents = Vector3.zero;
        }

        // Axis-aligned world box around the local box's eight corners.
        internal void WorldBounds(out Vector3 min, out Vector3 max)
        {
            Vector3 c, e;
            LocalBox(out c, out e);
            min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
            max = new Vector3(float.MinValue, float.MinValue, float.MinValue);
            for (int i = 0; i < 8; i++)
            {
                Vector3 corner = new Vector3(
                    c.x + ((i & 1) == 0 ? -e.x : e.x),
                    c.y + ((i & 2) == 0 ? -e.y : e.y),
                    c.z + ((i & 4) == 0 ? -e.z : e.z));
                Vector3 p = transform.TransformPoint(corner);
                min = new Vector3(Math.Min(min.x, p.x), Math.Min(min.y, p.y), Math.Min(min.z, p.z));
                max = new Vector3(Math.Max(max.x, p.x), Math.Max(max.y, p.y), Math.Max(max.z, p.z));
            }
        }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float height = 2f;
        // The axis of the capsule: 0 = x, 1 = y, 2 = z.
        public int direction = 1;

        internal override void LocalBox(out Vector3 c, out Vector3 extents)
        {
            c = center;
            float half = Math.Max(height * 0.5f, radius);
            extents = new Vector3(direction == 0 ? half : radius, direction == 1 ? half : radius, direction == 2 ? half : radius);
        }
    }

    public static class Physics
    {
        // Every layer but "Ignore Raycast".
        const int DefaultRaycastLayers = ~(1 << 2);

        // Hits against the world boxes of live colliders, nearest first.
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            foreach (Collider c in Collider.live.ToArray())
            {
                if (c == null || (layerMask & (1 << c.gameObject.layer)) == 0)
                {
                    continue;
                }
                Vector3 min, max;
                // Hits are tested against an axis-aligned box around the collider, not its real
                // shape. A ray through a corner of a capsule's box hits here, where Unity would
                // miss the capsule.
                c.WorldBounds(out min, out max);
                float distance;
                if (HitBox(ray, min, max, out distance) && distance <= maxDistance)
                {
                    hits.Add(new RaycastHit { collider = c, point = ray.GetPoint(distance), distance = distance });
                }
            }
            // The hits are sorted nearest first. Unity's RaycastAll gives them in no set order.
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits.ToArray();
        }

        // Slab test: the distance where the ray enters the box (0 when it starts inside).
        static bool HitBox(Ray ray, Vector3 min, Vector3 max, out float distance)
        {
            float tmin = 0f, tmax = float.PositiveInfinity;
            Vector3 o = ray.origin, d = ray.direction;
            float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, mins = { min.x, min.y, min.z }, maxs = { max.x, max.y, max.z };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(ds[i]) < 1e-9f)
                {
                    if (os[i] < mins[i] || os[i] > maxs[i])
                    {
                        distance = 0f;
                        return false;
                    }
                    continue;
                }
                float t1 = (mins[i] - os[i]) / ds[i];
                float t2 = (maxs[i] - os[i]) / ds[i];
                tmin = Math.Max(tmin, Math.Min(t1, t2));
                tmax = Math.Min(tmax, Math.Max(t1, t2));
            }
            distance = tmin;
            // A ray that starts inside a box hits it at distance 0. Unity's ray casts do not
            // detect colliders that contain the ray's origin.
            return tmin <= tmax;
        }
    }

    public enum ForceMode
    {
        Force = 0,
        Acceleration = 5
    }

    // Spin only: torques change angularVelocity (unit mass and inertia), which turns the transform.
    public class Rigidbody : Component
    {
        const float AngularDrag = 0.05f;
        Vector3 pendingTorque;

        public Vector3 angularVelocity { get; set; }
        public float maxAngularVelocity { get; set; } = 7f;

        public void AddRelativeTorque(Vector3 torque, ForceMode mode)
        {
            // The mode is ignored, so Force and Acceleration act alike, as with unit inertia.
            // Unity divides a Force torque by the body's inertia tensor.
            pendingTorque += transform.rotation * torque;
        }

        internal override void EngineUpdate(float deltaTime)
        {
            Vector3 w = angularVelocity + pendingTorque * deltaTime;
            pendingTorque = Vector3.zero;
            w = w * Math.Max(0f, 1f - deltaTime * AngularDrag);
            float speed = w.magnitude;
            if (speed > maxAngularVelocity)
            {
                w = w * (maxAngularVelocity / speed);
                speed = maxAngularVelocity;
            }
            angularVelocity = w;
            if (speed > 1e-6f)
            {
                float half = speed * deltaTime * 0.5f;
                Vector3 axis = w / speed * (float)Math.Sin(half);
                Quaternion step = new Quaternion(axis.x, axis.y, axis.z, (float)Math.Cos(half));
                transform.rotation = step * transform.rotation;
            }
        }
    }
}
