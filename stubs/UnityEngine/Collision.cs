// Stand-in for Unity's Collision: the other side of a contact; no contact points are computed.
namespace UnityEngine
{
    public class Collision
    {
        internal Collision(Collider other)
        {
            collider = other;
        }

        public Collider collider { get; }
    }
}
