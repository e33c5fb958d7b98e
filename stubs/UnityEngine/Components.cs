// Stands in for the Unity engine, which can't be had here: the camera, physics and rendering
// components that the scripts and the host use, with no rendering at all.
using System;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Orthographic, looking straight down: screen right is +x and screen up is +z.
    /// </summary>
    public class Camera : Component
    {
        public float orthographicSize = 5;

        public static Camera main
        {
            get { return Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.gameObject.tag == "MainCamera"); }
        }

        public Ray ScreenPointToRay(Vector3 pos)
        {
            float unitsPerPixel = 2 * orthographicSize / Screen.height;
            Vector3 offset = new Vector3(pos.x - Screen.width / 2f, 0, pos.y - Screen.height / 2f);
            return new Ray(transform.position + offset * unitsPerPixel, new Vector3(0, -1, 0));
        }
    }

    /// <summary>
    /// An axis-aligned box around the object's position.
    /// </summary>
    public class BoxCollider : Component
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);

        // Distance along the ray to the box, or infinity when the ray misses it.
        internal float Distance(Ray ray)
        {
            Vector3 min = transform.position + center - size / 2;
            float[] low = { min.x, min.y, min.z };
            float[] high = { min.x + size.x, min.y + size.y, min.z + size.z };
            float[] from = { ray.origin.x, ray.origin.y, ray.origin.z };
            float[] along = { ray.direction.x, ray.direction.y, ray.direction.z };
            float near = 0;
            float far = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                float a = (low[i] - from[i]) / along[i];
                float b = (high[i] - from[i]) / along[i];
                near = Math.Max(near, Math.Min(a, b));
                far = Math.Min(far, Math.Max(a, b));
            }
            return near <= far ? near : float.PositiveInfinity;
        }
    }

    public static class Physics
    {
        /// <summary>
        /// Hits the nearest box on a layer in the mask within the distance.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            float nearest = float.PositiveInfinity;
            foreach (BoxCollider box in Object.FindObjectsOfType<BoxCollider>())
            {
                float distance = box.Distance(ray);
                if ((layerMask & (1 << box.gameObject.layer)) != 0 && distance <= maxDistance && distance < nearest)
                {
                    nearest = distance;
                    hitInfo.point = ray.origin + ray.direction * distance;
                }
            }
            return nearest <= maxDistance;
        }
    }

    public class Mesh
    {
        public Vector3[] vertices = new Vector3[0];
        public Vector2[] uv = new Vector2[0];
        public int[] triangles = new int[0];

        public void Clear()
        {
            vertices = new Vector3[0];
            uv = new Vector2[0];
            triangles = new int[0];
        }

        public void Optimize()
        {
            // Nothing is drawn, so there is nothing to reorder for.
        }
    }

    public class MeshFilter : Component
    {
        public Mesh mesh = new Mesh();

        // A copy gets a mesh of its own, so copies never share geometry.
        internal override Component Clone()
        {
            MeshFilter copy = (MeshFilter)base.Clone();
            copy.mesh = new Mesh();
            return copy;
        }
    }

    public class SpriteRenderer : Component
    {
        public Color color = new Color(1, 1, 1);
    }

    /// <summary>
    /// Keeps only whether it plays; no particles are simulated.
    /// </summary>
    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }

        public void Clear()
        {
        }
    }
}
