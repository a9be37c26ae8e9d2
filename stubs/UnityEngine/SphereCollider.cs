// Stand-in for Unity's SphereCollider: a sphere (center, radius) scaled by the largest axis of the transform's scale.
namespace UnityEngine
{
    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;

        internal override void WorldShape(out Vector3 c, out Quaternion rotation, out Vector3 halfExtents, out float r)
        {
            Vector3 s = Abs(transform.lossyScale);
            c = transform.TransformPoint(center);
            rotation = Quaternion.identity;
            halfExtents = Vector3.zero;
            r = radius * Mathf.Max(s.x, s.y, s.z);
        }
    }
}
