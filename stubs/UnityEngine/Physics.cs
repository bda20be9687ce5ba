// Plain stand-in for UnityEngine's camera and physics: an orthographic Camera looking down +z whose screen
// points are world x and y, and box colliders (size around the object's position) that Physics.Raycast hits.
using System;
using System.Linq;

namespace UnityEngine
{
    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction;
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Rigidbody rigidbody;
        public float distance;
    }

    public class Rigidbody : Component
    {
    }

    public class Collider : Component
    {
        public Vector3 size = Vector3.one;
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit { distance = float.MaxValue };
            // Unlike Unity, disabled colliders and layers are not skipped; every Collider on an
            // active object is tested.
            foreach (Collider c in PlayerLoop.Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<Collider>()))
            {
                float d = Distance(ray, c.transform.position - c.size / 2, c.transform.position + c.size / 2);
                if (d < hitInfo.distance)
                {
                    hitInfo = new RaycastHit { collider = c, rigidbody = c.GetComponentInParent<Rigidbody>(), distance = d };
                }
            }
            return hitInfo.collider != null;
        }

        // Slab test of the ray against an axis-aligned box; MaxValue when it misses
        static float Distance(Ray ray, Vector3 min, Vector3 max)
        {
            // Near starts at zero, so a ray starting inside a box hits it at distance 0; Unity
            // misses that collider.
            float near = 0;
            float far = float.MaxValue;
            float[] o = { ray.origin.x, ray.origin.y, ray.origin.z };
            float[] d = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] lo = { min.x, min.y, min.z };
            float[] hi = { max.x, max.y, max.z };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-9f)
                {
                    if (o[i] < lo[i] || o[i] > hi[i])
                    {
                        return float.MaxValue;
                    }
                    continue;
                }
                float t1 = (lo[i] - o[i]) / d[i];
                float t2 = (hi[i] - o[i]) / d[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            return near <= far && ray.direction.magnitude > 0 ? near : float.MaxValue;
        }
    }

    public class Camera : Behaviour
    {
        public Camera()
        {
            // Unity instead finds an enabled camera tagged MainCamera; here the first Camera
            // constructed wins.
            if (main == null)
            {
                main = this;
            }
        }

        public static Camera main { get; internal set; }

        public Ray ScreenPointToRay(Vector3 pos)
        {
            return new Ray(new Vector3(pos.x, pos.y, transform.position.z), Vector3.forward);
        }
    }
}
