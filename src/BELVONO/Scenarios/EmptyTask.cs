/*
 * A task with no condition: it completes itself on its first update.
 */
using UniRx;
using UnityEngine;

namespace BELVONO.Scenarios
{
    public class EmptyTask : Task
    {
        public override void UpdateProcess()
        {
            base.UpdateProcess();
            FullfillProgress();
        }
    } 
}
