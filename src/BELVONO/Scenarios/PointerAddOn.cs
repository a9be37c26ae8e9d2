/*
 * Spawns the shared pointer prefab from GlobalReferences as a child when started, then sets its
 * size, colour and position and rotation offsets. Stopping destroys it, and an editor gizmo
 * previews the arrow's direction and size.
 */
using UnityEngine;

namespace BELVONO.Scenarios
{
    public class PointerAddOn : AddOn
    {
        [SerializeField]
        private bool lookAtPlayer;
        [SerializeField]
        private bool ignoreAxisX;
        [SerializeField]
        private bool ignoreAxisY;
        [SerializeField]
        private bool ignoreAxisZ;

        [SerializeField]
        private float size = 1;

        [Space, SerializeField]
        private Color color;

        [SerializeField]
        private Transform copyPositionFrom;

        [SerializeField]
        private Vector3 offset;

        [SerializeField]
        private Vector3 rotation;

        private Vector3 pointerOffsetPosition => transform.position + offset;

        private Pointer pointer;

        public override void StartAddOn()
        {
            base.StartAddOn();
            // copyPositionFrom only sets the spawn point; the pointer still becomes a child of
            // this transform.
            var position = copyPositionFrom == null ? transform.position : copyPositionFrom.position;
            pointer = Instantiate(GlobalReferences.Instance.PointerPrefab, position, Quaternion.identity, transform);
            // size scales uniformly, so 2 gives a local scale of (2,2,2).
            pointer.transform.localScale = Vector3.one * size;
            pointer.SetColor(color).SetPositionOffset(offset).SetRotationOffset(rotation, lookAtPlayer, ignoreAxisX, ignoreAxisY, ignoreAxisZ);
        }

        public override void StopAddOn()
        {
            base.StopAddOn();

            // A forced stop also reaches this method, because the base ForceStopAddOn calls
            // StopAddOn.
            if (HasStarted && pointer != null)
                Destroy(pointer.gameObject);
        }

        public override void ForceStopAddOn()
        {
            base.ForceStopAddOn();

            if (HasStarted)
                Destroy(pointer.gameObject);
        }

        private void OnDrawGizmosSelected()
        {
            // The gizmo draws three lines from the offset point: one along the rotated up axis of
            // length 3 × size × 0.05, and two shorter diagonals forming the arrow head.
            var position =
                copyPositionFrom == null ? transform.position + offset : copyPositionFrom.position + offset;
            Gizmos.color = color;
            Gizmos.DrawLine(position,
                Quaternion.Euler(rotation) * Vector3.up * 3 * size * .05f + position);
            Gizmos.DrawLine(position, Quaternion.Euler(rotation) * new Vector3(0, 1, 1) * size * .05f + position);
            Gizmos.DrawLine(position, Quaternion.Euler(rotation)*new Vector3(0, 1, -1) * size * .05f + position);
        }
    }
}
