// Stand-in for Unity's UnityEngine (Unity 4.x API) so the game's scripts run in a console host; not the real engine.
// A camera looking straight down (screen x,y onto world x,z) and box colliders hit by vertical rays.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public static Camera main => Engine.Find(typeof(Camera), false).Cast<Camera>().FirstOrDefault(c => c.enabled && c.m_GO.activeInHierarchy);
        public Ray ScreenPointToRay(Vector3 p)
        {
            Vector3 pos = transform.position;
            return new Ray(new Vector3(pos.x + p.x, pos.y, pos.z + p.y), new Vector3(0, -1, 0));
        }
        public Vector3 WorldToScreenPoint(Vector3 w) => new Vector3(w.x - transform.position.x, w.z - transform.position.z, 0);
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        internal override void StubCopy(Component src) { enabled = ((Collider)src).enabled; }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        internal override void StubCopy(Component src)
        {
            base.StubCopy(src);
            center = ((BoxCollider)src).center; size = ((BoxCollider)src).size;
        }
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
        public Transform transform => collider?.transform;
    }

    // Every ray is taken to point straight down: a box is hit when it contains the ray's x,z
    // (scale ignored); the hit is on the box top, at distance origin.y - top.
    public static class Physics
    {
        public static RaycastHit[] RaycastAll(Ray ray) => RaycastAll(ray, Mathf.Infinity);
        public static RaycastHit[] RaycastAll(Ray ray, float distance)
        {
            var hits = new List<RaycastHit>();
            float x = ray.origin.x, z = ray.origin.z;
            foreach (BoxCollider b in Engine.Find(typeof(BoxCollider), false))
            {
                Vector3 c = b.transform.position + b.center, e = b.size * 0.5f;
                if (!b.enabled || !b.m_GO.activeInHierarchy || Math.Abs(x - c.x) > e.x || Math.Abs(z - c.z) > e.z) continue;
                float top = c.y + e.y;
                if (ray.origin.y - top <= distance) hits.Add(new RaycastHit { collider = b, point = new Vector3(x, top, z), distance = ray.origin.y - top });
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo) => Raycast(ray, out hitInfo, Mathf.Infinity);
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
        {
            RaycastHit[] all = RaycastAll(ray, distance);
            hitInfo = all.FirstOrDefault();
            return all.Length > 0;
        }
    }
}
