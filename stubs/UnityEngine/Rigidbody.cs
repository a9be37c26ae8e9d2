// Stand-in for Unity's Rigidbody: keeps its values and writes position and rotation to the transform; there is no simulation.
namespace UnityEngine
{
    public enum RigidbodyConstraints
    {
        None = 0, FreezeRotation = 112
    }

    public enum RigidbodyInterpolation { None = 0 }

    public class Rigidbody : Component
    {
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;
        public bool detectCollisions { get; set; } = true;
        public float mass { get; set; } = 1f;
        public RigidbodyInterpolation interpolation { get; set; }
        public RigidbodyConstraints constraints { get; set; }
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }

        public Vector3 position { get => transform.position; set => transform.position = value; }

        public void MoveRotation(Quaternion rot) => transform.rotation = rot;

        public void ResetInertiaTensor() { }
    }
}
