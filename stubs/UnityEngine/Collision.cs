// Stand-in for Unity's Collision: the other side of a contact; no contact points are computed.
namespace UnityEngine
{
    public struct ContactPoint
    {
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
        public Collider thisCollider { get; internal set; }
        public Collider otherCollider { get; internal set; }
        public float separation { get; internal set; }
    }

    public class Collision
    {
        internal Collision(Collider other)
        {
            collider = other;
            rigidbody = other ? other.attachedRigidbody : null;
        }

        public Collider collider { get; }
        public Rigidbody rigidbody { get; }
        public Transform transform => rigidbody != null ? rigidbody.transform : collider.transform;
        public GameObject gameObject => rigidbody != null ? rigidbody.gameObject : collider.gameObject;
        public Vector3 relativeVelocity => Vector3.zero;
        public Vector3 impulse => Vector3.zero;
        public ContactPoint[] contacts => new ContactPoint[0];
        public int contactCount => 0;
        public ContactPoint GetContact(int index) => contacts[index];
    }
}
