// Stand-in for the Unity engine's physics (Rigidbody, Collider, Physics.Raycast). Not a physics
// engine: a body sleeps until a force or torque wakes it, turns by its torque in quarter turns about
// each axis so that a die lands flat, and sleeps again two seconds of game time later; a collider
// is a one-unit box around its object's position.
using System;
using Quaternion = System.Numerics.Quaternion;

namespace UnityEngine
{
    public enum ForceMode { Impulse }

    public class Rigidbody : Component
    {
        bool awake;
        float sleepIn;
        Vector3 turns;

        public bool IsSleeping() => !awake;

        public void AddForce(float x, float y, float z, ForceMode mode) => Wake();

        public void AddTorque(float x, float y, float z, ForceMode mode)
        {
            turns += new Vector3(x, y, z);
            Wake();
        }

        void Wake()
        {
            awake = true;
            sleepIn = 2f;
        }

        internal void Step()
        {
            if (!awake) return;
            sleepIn -= Time.deltaTime;
            if (sleepIn > 0) return;
            transform.rotation = Quaternion.CreateFromYawPitchRoll(Quarters(turns.y), Quarters(turns.x), Quarters(turns.z)) * transform.rotation;
            turns = default;
            awake = false;
        }

        static float Quarters(float turns) => MathF.Round(turns) * MathF.PI / 2;
    }

    public class Collider : Component
    {
    }

    public class BoxCollider : Collider
    {
    }

    public struct RaycastHit
    {
        public Collider collider;
    }

    public static class Physics
    {
        // The nearest collider on the layer mask that the ray meets.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            float nearest = maxDistance;
            foreach (var collider in Object.FindObjectsOfType<Collider>())
            {
                if ((layerMask & (1 << collider.gameObject.layer)) == 0) continue;
                var centre = collider.transform.position;
                float near = 0, far = nearest;
                for (int axis = 0; axis < 3 && near <= far; axis++)
                {
                    float o = origin[axis], d = direction[axis], low = centre[axis] - 0.5f, high = centre[axis] + 0.5f;
                    if (Math.Abs(d) < 1e-6f)
                    {
                        if (o < low || o > high) near = float.PositiveInfinity;
                        continue;
                    }
                    float t1 = (low - o) / d, t2 = (high - o) / d;
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (near <= far)
                {
                    nearest = near;
                    hitInfo.collider = collider;
                }
            }
            return hitInfo.collider != null;
        }
    }
}
