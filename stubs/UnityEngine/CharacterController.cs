// Stand-in for Unity's CharacterController: an upright capsule, treated as its box; Move moves the transform and stops on the ground below.
namespace UnityEngine
{
    public enum CollisionFlags { None = 0, Below = 4 }

    public class CharacterController : Collider
    {
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public Vector3 center { get; set; }
        public CollisionFlags collisionFlags { get; private set; }

        internal override void WorldShape(out Vector3 c, out Quaternion rotation, out Vector3 halfExtents, out float r)
        {
            Vector3 s = Abs(transform.lossyScale);
            float scaledRadius = radius * Mathf.Max(s.x, s.z);
            c = transform.TransformPoint(center);
            rotation = Quaternion.identity;
            halfExtents = new Vector3(scaledRadius, Mathf.Max(height * s.y * 0.5f, scaledRadius), scaledRadius);
            r = -1f;
        }

        public CollisionFlags Move(Vector3 motion)
        {
            collisionFlags = CollisionFlags.None;
            if (motion.y < 0 && Live && GroundBelow(out float drop) && drop <= -motion.y)
            {
                motion.y = -drop;
                collisionFlags = CollisionFlags.Below;
            }
            transform.position += motion;
            return collisionFlags;
        }

        /// The height of the controller's base above the nearest solid collider below its center (negative when sunk into it).
        bool GroundBelow(out float drop)
        {
            WorldShape(out var c, out _, out var h, out _);
            var ray = new Ray(c, Vector3.down);
            drop = float.PositiveInfinity;
            foreach (var other in Object.FindObjectsOfType<Collider>())
                if (other != this && !other.isTrigger && !other.transform.IsChildOf(transform)
                    && !Physics.GetIgnoreLayerCollision(gameObject.layer, other.gameObject.layer)
                    && other.Raycast(ray, out var hit, float.PositiveInfinity))
                    drop = Mathf.Min(drop, hit.distance - h.y);
            return drop < float.PositiveInfinity;
        }
    }
}
