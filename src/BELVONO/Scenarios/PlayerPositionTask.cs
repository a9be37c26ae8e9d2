/*
 * A task whose progress builds while the player's head or feet, as chosen by the two flags, are
 * inside the area, and decreases otherwise. The area is centred on overrideCenter or, if that is
 * unset, this object. A requiredTime of zero completes the task on the first update inside;
 * otherwise each update adds deltaTime divided by requiredTime.
 */
using UniRx;
using UnityEngine;
using BELVONO.Input;
using BELVONO.Scenarios;

namespace BELVONO.Scenarios
{
    public class PlayerPositionTask : Task
    {
        [SerializeField] bool useHeadPosition = false;
        [SerializeField] bool useFeetPosition = true;
        [SerializeField] float requiredTime = 0f;

        [SerializeField] private Transform overrideCenter;
        [SerializeField] private ShapeArea area;

        public override void UpdateProcess()
        {
            base.UpdateProcess();

            bool conditionFulfilled = CheckAvatarInRange();

            // Fixed before the increase, so a single update either raises or lowers progress,
            // never both.
            bool decreaseProgress = !conditionFulfilled;
            if(conditionFulfilled)
            {
                if(requiredTime == 0f)
                {
                    FullfillProgress();
                }
                else
                {
                    // For example, with requiredTime 4, staying inside adds 0.25 per second.
                    IncreaseProgress((1f / requiredTime) * Time.deltaTime);
                }
            }

            if(decreaseProgress)
            {
                DecreaseProgress();
            }
        }

        private bool CheckAvatarInRange()
        {
            Vector3 headPosition = Player.Instance.Hmd.transform.position;
            Vector3 feetPosition = Player.Instance.Hmd.FeetPosition;

            // The head is tested first and the feet only if that fails, so either point inside is
            // enough. With both flags false, the check never succeeds.
            if(useHeadPosition && area.Contains((!overrideCenter ? transform : overrideCenter).position, headPosition))
            {
                return true;
            }
            else if(useFeetPosition && area.Contains((!overrideCenter ? transform : overrideCenter).position, feetPosition))
            {
                return true;
            }

            return false;
        }

        private void OnDrawGizmosSelected()
        {
            area.Draw(
                        (!overrideCenter ? transform : overrideCenter).position
                    );
        }
    }

}
