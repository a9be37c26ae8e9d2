/*
 * Lets a rigidbody fall when the add-on stops by turning off isKinematic so physics takes over.
 * Start and update do nothing.
 */
using UnityEngine;

namespace BELVONO.Scenarios
{
    public class FallOnFinishAddOn : AddOn
    {
        [SerializeField]
        private Rigidbody rigidbody;

        public override void StartAddOn()
        {
        }

        public override void UpdateAddOn(float progress)
        {
        }

        public override void StopAddOn()
        {
            rigidbody.isKinematic = false;
        }
    }
}
