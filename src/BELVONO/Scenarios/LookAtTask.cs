/*
 * A task whose progress builds while the headset faces a transform, within maxAngle degrees, and
 * decreases otherwise.
 */
using UniRx;
using UnityEngine;
using BELVONO.Input;

namespace BELVONO.Scenarios
{
    public class LookAtTask : Task
    {

        [SerializeField] private float maxAngle = 10;
        [SerializeField] private float requiredTime = 1;
        [SerializeField] private Transform overrideTransform;
        private Transform transformToCheck => overrideTransform == null ? transform : overrideTransform;

        public override void UpdateProcess()
        {
            base.UpdateProcess();

            Vector3 forward0 = Player.Instance.Hmd.transform.forward;
            // The direction from the headset to the checked transform. For example, a target 30
            // degrees off the headset's forward, with maxAngle 10, adds no progress.
            Vector3 forward1 = transformToCheck.position - Player.Instance.Hmd.transform.position;
            if(Vector3.Angle(forward0, forward1) <= maxAngle)
            {
                // Completes at once instead of dividing by zero below.
                if(requiredTime == 0f)
                {
                    FullfillProgress();
                }
                else
                {
                    // The rate is 1/requiredTime per second. With requiredTime 2, each second of
                    // looking adds 0.5.
                    IncreaseProgress((1f / requiredTime) * Time.deltaTime);
                }
            }
            else
            {
                DecreaseProgress();
            }
        }
    }
}
