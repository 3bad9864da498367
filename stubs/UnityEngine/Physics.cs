// Stand-in for the Unity engine: not Unity's code. Rays, box colliders, raycasts, triggers and the
// top-down camera, with the members the project calls.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Ray
    {
        Vector3 rayOrigin;
        Vector3 rayDirection;

        public Ray(Vector3 origin, Vector3 direction)
        {
            rayOrigin = origin;
            rayDirection = direction.normalized;
        }

        public Vector3 origin { get { return rayOrigin; } }
        public Vector3 direction { get { return rayDirection; } }

        public Vector3 GetPoint(float distance)
        {
            return rayOrigin + rayDirection * distance;
        }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }

        public Transform transform
        {
            get { return collider != null ? collider.transform : null; }
        }
    }

    /// <summary>
    /// A collider is an axis-aligned box around its transform's position.
    /// </summary>
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        internal virtual void GetBox(out Vector3 min, out Vector3 max)
        {
            min = transform.position;
            max = transform.position;
        }

        internal bool Live
        {
            get { return enabled && !destroyed && gameObject.activeInHierarchy && !gameObject.IsPrefab; }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = new Vector3(1f, 1f, 1f);

        internal override void GetBox(out Vector3 min, out Vector3 max)
        {
            // The box stays axis-aligned and ignores the transform's rotation and scale, unlike
            // Unity's BoxCollider, which turns and scales with its transform.
            Vector3 c = transform.position + center;
            Vector3 half = new Vector3(Math.Abs(size.x), Math.Abs(size.y), Math.Abs(size.z)) * 0.5f;
            min = c - half;
            max = c + half;
        }
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
    }

    public static class Physics
    {
        /// <summary>Every layer but 2, the ignore-raycast layer.</summary>
        public const int DefaultRaycastLayers = ~(1 << 2);

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            return Raycast(ray, out hitInfo, maxDistance, DefaultRaycastLayers);
        }

        /// <summary>The nearest live collider on a layer in the mask that the ray meets.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            float best = maxDistance;
            bool found = false;
            foreach (Collider c in EngineLoop.LiveColliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0)
                {
                    continue;
                }
                Vector3 min;
                Vector3 max;
                c.GetBox(out min, out max);
                float t;
                if (Intersect(ray, min, max, out t) && t <= best)
                {
                    best = t;
                    found = true;
                    hitInfo.collider = c;
                    hitInfo.point = ray.GetPoint(t);
                }
            }
            return found;
        }

        static bool Intersect(Ray ray, Vector3 min, Vector3 max, out float t)
        {
            // With tMin starting at 0, a ray whose origin lies inside a box hits it at distance 0,
            // unlike Unity, whose raycasts do not detect colliders that contain the origin.
            float tMin = 0f;
            float tMax = float.PositiveInfinity;
            float[] o = { ray.origin.x, ray.origin.y, ray.origin.z };
            float[] d = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] lo = { min.x, min.y, min.z };
            float[] hi = { max.x, max.y, max.z };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-8f)
                {
                    if (o[i] < lo[i] || o[i] > hi[i])
                    {
                        t = 0f;
                        return false;
                    }
                    continue;
                }
                float t1 = (lo[i] - o[i]) / d[i];
                float t2 = (hi[i] - o[i]) / d[i];
                if (t1 > t2)
                {
                    float s = t1;
                    t1 = t2;
                    t2 = s;
                }
                tMin = Math.Max(tMin, t1);
                tMax = Math.Min(tMax, t2);
                if (tMin > tMax)
                {
                    t = 0f;
                    return false;
                }
            }
            t = tMin;
            return true;
        }

        internal static bool Overlap(Collider a, Collider b)
        {
            Vector3 aMin;
            Vector3 aMax;
            Vector3 bMin;
            Vector3 bMax;
            a.GetBox(out aMin, out aMax);
            b.GetBox(out bMin, out bMax);
            return aMin.x <= bMax.x && aMax.x >= bMin.x && aMin.y <= bMax.y && aMax.y >= bMin.y
                && aMin.z <= bMax.z && aMax.z >= bMin.z;
        }
    }

    /// <summary>
    /// The camera looks straight down: screen point (x, y) is a ray from (x, camera height, y)
    /// downward, so screen coordinates are the world's x and z.
    /// </summary>
    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                foreach (GameObject go in EngineLoop.LiveObjects(true))
                {
                    Camera cam = go.GetComponent<Camera>();
                    // The camera's enabled flag is not checked here, unlike Unity, whose
                    // Camera.main gives only an enabled camera tagged MainCamera.
                    if (cam != null && go.tag == "MainCamera")
                    {
                        return cam;
                    }
                }
                return null;
            }
        }

        public Ray ScreenPointToRay(Vector3 pos)
        {
            return new Ray(new Vector3(pos.x, transform.position.y, pos.y), Vector3.down);
        }
    }
}
