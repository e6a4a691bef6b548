// Stand-in for UnityEngine's physics (Collider, BoxCollider, CharacterController, Physics.Raycast, RaycastHit,
// LayerMask): only what the game calls. Boxes are axis-aligned; triggers are sent by the host (SendMessage).
using System;
using System.Linq;

namespace UnityEngine
{
    /// <summary>A collider with no shape of its own (what RequireComponent(typeof(Collider)) adds here); rays
    /// and the ground rule see only BoxColliders.</summary>
    public class Collider : Component
    {
        private bool enabledValue = true;

        public bool enabled
        {
            get { return enabledValue; }
            set { enabledValue = value; }
        }

        public bool isTrigger { get; set; }

        internal bool IsLive { get { return enabledValue && !destroyed && gameObject.activeInHierarchy; } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; } = Vector3.zero;
        public Vector3 size { get; set; } = Vector3.one;

        /// <summary>The world-space corners of the box: TransformPoint(center), size scaled by lossyScale.</summary>
        internal void WorldBox(out Vector3 min, out Vector3 max)
        {
            Vector3 c = transform.TransformPoint(center);
            Vector3 s = transform.lossyScale;
            var half = new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), Math.Abs(size.z * s.z)) * 0.5f;
            min = c - half;
            max = c + half;
        }

        /// <summary>Distance along a unit direction to where the ray enters the box; a ray starting inside misses.</summary>
        internal bool Intersect(Vector3 origin, Vector3 direction, out float distance)
        {
            WorldBox(out Vector3 min, out Vector3 max);
            float near = float.NegativeInfinity;
            float far = float.PositiveInfinity;
            float[] o = { origin.x, origin.y, origin.z };
            float[] d = { direction.x, direction.y, direction.z };
            float[] lo = { min.x, min.y, min.z };
            float[] hi = { max.x, max.y, max.z };
            distance = 0f;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-8f)
                {
                    if (o[i] < lo[i] || o[i] > hi[i]) return false;
                    continue;
                }
                float t1 = (lo[i] - o[i]) / d[i];
                float t2 = (hi[i] - o[i]) / d[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            if (near < 0f || near > far) return false;
            distance = near;
            return true;
        }
    }

    /// <summary>Moves its transform; the ground is the top of the highest enabled non-trigger box beneath it
    /// (not its own); with none, nothing holds it up. The transform's position is the controller's feet.</summary>
    public class CharacterController : Collider
    {
        private const float Tolerance = 0.01f;

        public bool isGrounded { get; private set; }

        public void Move(Vector3 motion)
        {
            if (!enabled || !gameObject.activeInHierarchy) return;
            Vector3 from = transform.position;
            Vector3 to = from + motion;
            float ground = GroundBelow(to.x, to.z, from.y + Tolerance);
            isGrounded = to.y <= ground;
            if (isGrounded) to.y = ground;
            transform.position = to;
        }

        private float GroundBelow(float x, float z, float maxTop)
        {
            float ground = float.NegativeInfinity;
            foreach (BoxCollider box in EngineHost.FindAll<BoxCollider>())
            {
                if (!box.IsLive || box.isTrigger || IsOwnPart(box.transform)) continue;
                box.WorldBox(out Vector3 min, out Vector3 max);
                if (x < min.x || x > max.x || z < min.z || z > max.z || max.y > maxTop) continue;
                ground = Math.Max(ground, max.y);
            }
            return ground;
        }

        private bool IsOwnPart(Transform t)
        {
            for (; t != null; t = t.parent)
            {
                if (t == transform) return true;
            }
            return false;
        }
    }

    public struct RaycastHit
    {
        internal RaycastHit(Collider collider, float distance)
        {
            this.collider = collider;
            this.distance = distance;
        }

        public Collider collider { get; }
        public Transform transform { get { return collider?.transform; } }
        public float distance { get; }
    }

    /// <summary>A set of layers, one bit per GameObject.layer.</summary>
    public struct LayerMask
    {
        public int value { get; set; }

        public static implicit operator int(LayerMask mask) { return mask.value; }
        public static implicit operator LayerMask(int bits) { return new LayerMask { value = bits }; }
    }

    public static class Physics
    {
        /// <summary>The nearest box hit within maxDistance among enabled colliders (triggers too, as Unity's
        /// default) on active objects whose layer is in the mask.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            Vector3 unit = direction.normalized;
            if (unit.sqrMagnitude == 0f) return false;
            bool found = false;
            foreach (BoxCollider box in EngineHost.FindAll<BoxCollider>().Where(b => b.IsLive))
            {
                if ((layerMask & (1 << box.gameObject.layer)) == 0) continue;
                if (!box.Intersect(origin, unit, out float distance) || distance > maxDistance) continue;
                if (found && distance >= hitInfo.distance) continue;
                hitInfo = new RaycastHit(box, distance);
                found = true;
            }
            return found;
        }
    }
}
