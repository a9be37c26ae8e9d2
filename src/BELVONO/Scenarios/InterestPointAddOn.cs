/*
 * Fetches an interest point icon of the chosen type from GlobalReferences when started. It aims
 * the icon at a target with an offset, a scale and optional text, then updates it each frame; a
 * normal or forced stop destroys the icon's GameObject.
 */
using UnityEngine;

namespace BELVONO.Scenarios
{
    public class InterestPointAddOn : AddOn
    {
        [SerializeField]
        private IconType iconType = IconType.Eye;
        [SerializeField, Range(0.01f, 2f)]
        private float sizeScale = 1;
        [SerializeField]
        private bool showRadialProgress;
        [SerializeField]
        private string message;
        [SerializeField]
        private Transform overrideTarget;
        [SerializeField]
        private Vector3 offset;

        private InterestPointIcon interestPointIcon;

        public override void StartAddOn()
        {
            interestPointIcon = GlobalReferences.Instance.GetInterestPointIcon(iconType);
            // Falls back to this object's transform and writes it back into the field, so later
            // starts reuse it.
            overrideTarget = overrideTarget ? overrideTarget : transform;
            interestPointIcon.SetTarget(overrideTarget, offset);
            interestPointIcon.SetScale(sizeScale);
            if (message.Length > 0)
                interestPointIcon.SetText(message);
        }

        public override void UpdateAddOn(float progress)
        {
            // Without radial progress, the icon is always given 1 instead of the scenario
            // progress.
            interestPointIcon.UpdateIcon(showRadialProgress ? progress : 1);
        }

        public override void StopAddOn()
        {
            if (interestPointIcon != null)
                Destroy(interestPointIcon.gameObject);
        }

        public override void ForceStopAddOn()
        {
            if (interestPointIcon != null)
                Destroy(interestPointIcon.gameObject);
        }
    }
}
