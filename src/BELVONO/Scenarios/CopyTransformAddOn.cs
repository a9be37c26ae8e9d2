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
        /// The position and the rotation, as set, are copied every update.
        /// </summary>
        public override void UpdateAddOn(float progress)
        {
            if (copyPosition)
                transform.position = transformToCopy.position;
            if (copyRotation)
                transform.rotation = transformToCopy.rotation;
        }
    }
}
