/*
 * A task that completes on any update in which no tool known to ToolsManager is inside the area.
 * The area is measured around overrideCenter or, if that is unset, this object.
 */
using System.Linq;
using UniRx;
using UnityEngine;
using BELVONO.Scenarios;

namespace BELVONO.Scenarios
{
    public class NoToolInAreaTask : Task
    {
        [SerializeField] private Transform overrideCenter;
        [SerializeField] private ShapeArea area;

        public override void SetupProcess()
        {
            base.SetupProcess();
        }

        public override void UpdateProcess()
        {
            base.UpdateProcess();
            // Progress is never lowered here. With no tools registered, Any returns false, so the
            // task completes on its first update.
            if(!CheckAnyToolInRange())
            {
                FullfillProgress();
            }
        }

        private bool CheckAnyToolInRange()
        {
            // Tests each tool's transform position, not its action points as ToolPositionTask
            // does.
            return ToolsManager.Instance.AllTools.Any(tool =>
                area.Contains(
                    (!overrideCenter ? transform : overrideCenter).position,
                    tool.transform.position
                )
            );
        }

        private void OnDrawGizmosSelected()
        {
            area.Draw(
                (!overrideCenter ? transform : overrideCenter).position
            );
        }
    }
}
