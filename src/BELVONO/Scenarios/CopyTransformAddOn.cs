using UnityEngine;

namespace BELVONO.Scenarios
{
    public class CopyTransformAddOn : AddOn
    {
        [SerializeField]
        private Transform transformToCopy;

        [SerializeField]
        private bool copyPosition;

        [SerializeField]
        private bool copyRotation;

        /// <summary>
        /// Only the position is copied, every update.
        /// </summary>
        public override void UpdateAddOn(float progress)
        {
            transform.position = transformToCopy.position;
        }
    }
}
