using UnityEngine;

namespace BELVONO.Teleporting
{
    /// <summary>
    /// The teleport beam: an arc thrown from its own transform along forward and bent by gravity,
    /// cast segment by segment and drawn by its LineRenderer up to the first hit.
    /// </summary>
    [RequireComponent(typeof(LineRenderer))]
    public class Beam : MonoBehaviour
    {
        public float speed = 8f;
        public int segmentCount = 40;
        public float segmentTime = 0.05f;

        private LineRenderer line;
        private int layerMask;

        public void Initialize()
        {
            line = GetComponent<LineRenderer>();
            // The player's own colliders and anything marked IgnoreBeam are passed through.
            layerMask = ~(1 << LayerMask.NameToLayer("Ignore Raycast") | 1 << LayerMask.NameToLayer("Player") | 1 << LayerMask.NameToLayer("IgnoreBeam"));
            Hide();
        }

        public bool UpdateSegments(out RaycastHit hit)
        {
            Vector3[] points = new Vector3[segmentCount + 1];
            points[0] = transform.position;
            Vector3 velocity = transform.forward * speed;

            int count = 1;
            bool hitSomething = false;
            hit = new RaycastHit();
            for (int i = 0; i < segmentCount && !hitSomething; i++)
            {
                Vector3 next = points[i] + velocity * segmentTime + Physics.gravity * (0.5f * segmentTime * segmentTime);
                velocity += Physics.gravity * segmentTime;

                Vector3 step = next - points[i];
                hitSomething = Physics.Raycast(points[i], step.normalized, out hit, step.magnitude, layerMask);
                points[count++] = hitSomething ? hit.point : next;
            }

            line.positionCount = count;
            for (int i = 0; i < count; i++)
            {
                line.SetPosition(i, points[i]);
            }
            line.enabled = true;

            return hitSomething;
        }

        public void Hide()
        {
            line.enabled = false;
        }

        public void SetColor(Color color)
        {
            line.startColor = color;
            line.endColor = color;
        }
    }
}
