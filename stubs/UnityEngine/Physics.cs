// Stand-in for the Unity engine (UnityEngine.Physics, RaycastHit, LayerMask): raycasts against the
// colliders' boxes and the fixed step of the rigidbodies.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct RaycastHit
    {
        public Collider collider;
        public float distance;
        public Vector3 point;
    }

    public static class LayerMask
    {
        private static readonly List<string> _layers = new List<string>
        {
            "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Opponent"
        };

        public static int NameToLayer(string layerName)
        {
            return _layers.IndexOf(layerName);
        }
    }

    public static class Physics
    {
        /// <summary>
        /// The nearest enabled collider of an active object along the ray within maxDistance; a box
        /// that the ray starts inside is skipped.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            Vector3 dir = direction.normalized;
            float best = maxDistance;
            bool found = false;
            foreach (GameObject go in EngineLoop.SceneObjects())
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                foreach (Collider collider in go.GetComponents<Collider>())
                {
                    float distance;
                    if (collider.enabled && Hit(collider, origin, dir, out distance) && distance <= best)
                    {
                        best = distance;
                        found = true;
                        hitInfo = new RaycastHit { collider = collider, distance = distance, point = origin + dir * distance };
                    }
                }
            }
            return found;
        }

        private static bool Hit(Collider collider, Vector3 origin, Vector3 dir, out float distance)
        {
            Vector3 center = collider.transform.position;
            Vector3 half = collider.transform.lossyScale * 0.5f;
            float[] o = { origin.x - center.x, origin.y - center.y, origin.z - center.z };
            float[] d = { dir.x, dir.y, dir.z };
            float[] h = { Math.Abs(half.x), Math.Abs(half.y), Math.Abs(half.z) };
            distance = 0f;
            bool inside = true;
            float near = float.NegativeInfinity;
            float far = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                inside &= Math.Abs(o[i]) <= h[i];
                if (Math.Abs(d[i]) < 1e-8f)
                {
                    if (Math.Abs(o[i]) > h[i])
                    {
                        return false;
                    }
                    continue;
                }
                float t1 = (-h[i] - o[i]) / d[i];
                float t2 = (h[i] - o[i]) / d[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            if (inside || near > far || near < 0f)
            {
                return false;
            }
            distance = near;
            return true;
        }

        /// <summary>
        /// One fixed step: constant forces, then every rigidbody of an active object integrates.
        /// </summary>
        internal static void Simulate(float dt)
        {
            foreach (GameObject go in EngineLoop.SceneObjects())
            {
                Rigidbody body = go.GetComponent<Rigidbody>();
                if (body == null || !go.activeInHierarchy)
                {
                    continue;
                }
                foreach (ConstantForce constant in go.GetComponents<ConstantForce>())
                {
                    if (constant.enabled)
                    {
                        constant.Apply(body);
                    }
                }
                body.Integrate(dt);
            }
        }
    }
}
