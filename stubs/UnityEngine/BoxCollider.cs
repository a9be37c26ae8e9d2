// Stand-in for Unity's BoxCollider: a box (center, size) in the transform's space.
namespace UnityEngine
{
    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;

        internal override void WorldShape(out Vector3 c, out Quaternion rotation, out Vector3 halfExtents, out float radius)
        {
            c = transform.TransformPoint(center);
            rotation = transform.rotation;
            halfExtents = Abs(Vector3.Scale(size, transform.lossyScale)) * 0.5f;
            radius = -1f;
        }
    }
}
