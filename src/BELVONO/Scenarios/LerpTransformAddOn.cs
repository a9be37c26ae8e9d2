/*
 * Moves, rotates and scales a target transform from its state at start toward fixed values as
 * progress runs. StartAddOn records the starting world position, Euler angles and local scale, and
 * each update blends each enabled channel by progress.
 */
using UnityEngine;

namespace BELVONO.Scenarios
{
    public class LerpTransformAddOn : AddOn
    {
        [SerializeField]
        private Vector3 desiredPosition = new Vector3(1, 1, 1);

        [SerializeField]
        private Vector3 desiredRotation = new Vector3(1, 1, 1);

        [SerializeField]
        private Vector3 desiredScale = new Vector3(1, 1, 1);

        [SerializeField]
        private Transform transformToLerp;

        [SerializeField]
        private bool lerpPosition, lerpRotation, lerpScale;

        [SerializeField]
        private MeshFilter meshToDraw;

        private Vector3 startPosition, startRotation, startScale;

        public bool LerpPosition => lerpPosition;
        public bool LerpRotation => lerpRotation;
        public bool LerpScale => lerpScale;

        public override void StartAddOn()
        {
            base.StartAddOn();

            // These must be recorded before any UpdateAddOn call, or the blends start from zero
            // vectors.
            startPosition = transformToLerp.position;
            startRotation = transformToLerp.eulerAngles;
            startScale = transformToLerp.localScale;
        }

        public override void UpdateAddOn(float progress)
        {
            base.UpdateAddOn(progress);

            // Progress 0.5 from (0,0,0) toward (2,0,0) gives (1,0,0). Vector3.Lerp clamps progress
            // to the range 0 to 1.
            if (lerpPosition)
                transformToLerp.position = Vector3.Lerp(startPosition, desiredPosition, progress);

            // Rotation blends through quaternions, so it follows the shortest arc instead of
            // blending each Euler angle.
            if (lerpRotation)
                transformToLerp.rotation = Quaternion.Slerp(Quaternion.Euler(startRotation), Quaternion.Euler(desiredRotation), progress);

            // Scale is local while position is world, so desiredScale is relative to the parent's
            // scale.
            if (lerpScale)
                transformToLerp.localScale = Vector3.Lerp(startScale, desiredScale, progress);
        }

        private void OnDrawGizmosSelected()
        {
            if (meshToDraw == null || transformToLerp == null)
                return;

            Gizmos.color = Color.green;
            // The preview shows the desired values as absolute, as the lerp uses them.
            Gizmos.DrawWireMesh(meshToDraw.sharedMesh, desiredPosition, Quaternion.Euler(desiredRotation), desiredScale);
        }
    }
}
