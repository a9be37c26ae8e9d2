/*
 * A task that gains deltaTime/timeToWait per update; with timeToWait 4, it gains 0.25 per second.
 */
using UniRx;
using UnityEngine;
using BELVONO.Scenarios;

namespace BELVONO.Scenarios
{
    public class TimerTask : Task
    {
        [SerializeField] private float timeToWait;

        public override void UpdateProcess()
        {
            base.UpdateProcess();
            IncreaseProgress((1f / timeToWait) * Time.deltaTime);
        }
    }
}
