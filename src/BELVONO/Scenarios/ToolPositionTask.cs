/*
 * A task whose progress builds while an action point of any tool of toolType is inside the area.
 * The area is centred on overrideCenter or, if that is unset, this object. StartProcess takes the
 * matching tools from ToolsManager and keeps the list current through its register and unregister
 * streams. The tool found in range is marked as used, and it is stopped when it leaves or another
 * tool replaces it. Both subscriptions are disposed in OnTrigger or on a forced completion, and
 * OnTrigger can also destroy the tool.
 */
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;
using BELVONO.Scenarios;

namespace BELVONO.Scenarios
{
    [System.Serializable]
    public class ToolPositionTask : Task
    {
        [SerializeField] private ToolType toolType;
        [SerializeField] private bool removeToolOnComplete;
        [SerializeField] private float requiredTime = 0f;

        [SerializeField] private Transform overrideCenter;
        [SerializeField] private ShapeArea area;

        /// <summary>
        /// Starts empty, so updates before StartProcess find no tool.
        /// </summary>
        private List<Tool> matchingTools = new List<Tool>();
        /// <summary>
        /// The tool found by the latest successful check. It stays set after the tool leaves, so it
        /// can still be stopped.
        /// </summary>
        private Tool triggeredTool;

        private System.IDisposable toolRegisteredSubscription;
        private System.IDisposable toolUnregisteredSubscription;

        public override void SetupProcess()
        {
            base.SetupProcess();
        }
        
        public override void StartProcess()
        {
            base.StartProcess();
            // Must run before the subscriptions, so that tools registered later are appended to
            // this list.
            matchingTools = ToolsManager.Instance.GetTools(toolType);

            toolRegisteredSubscription = ToolsManager.Instance.ToolRegisteredStream
                .Where(tool => tool.ToolType == toolType)
                .Subscribe(tool => matchingTools.Add(tool));
            toolUnregisteredSubscription = ToolsManager.Instance.ToolUnregisteredStream
                .Where(tool => tool.ToolType == toolType)
                .Subscribe(tool => matchingTools.Remove(tool));
        }

        public override void UpdateProcess()
        {
            base.UpdateProcess();

            bool conditionFulfilled = CheckMachingToolInRange();

            bool decreaseProgress = !conditionFulfilled;
            if(conditionFulfilled)
            {
                // triggeredTool is always set by CheckMachingToolInRange before it returns true.
                if(!triggeredTool.IsUsed)
                {
                    triggeredTool.StartUsing();
                }

                if(requiredTime == 0f)
                {
                    FullfillProgress();
                }
                else
                {
                    IncreaseProgress((1f / requiredTime) * Time.deltaTime);
                }
            }

            // Once no matching tool is in range, the tool last in range is stopped.
            if(!conditionFulfilled && triggeredTool && triggeredTool.IsUsed)
            {
                triggeredTool.StopUsing();
            }

            if(decreaseProgress)
            {
                DecreaseProgress();
            }
        }

        public override void ForceCompleteProcess(bool completedCorrectly)
        {
            base.ForceCompleteProcess(completedCorrectly);
            // Disposing here stops list updates after a forced completion.
            toolRegisteredSubscription.Dispose();
            toolUnregisteredSubscription.Dispose();
        }

        protected override void OnTrigger()
        {
            base.OnTrigger();
            if(removeToolOnComplete)
            {
                // triggeredTool is the tool found in range by the latest check.
                Destroy(triggeredTool.gameObject);
            }
            toolRegisteredSubscription.Dispose();
            toolUnregisteredSubscription.Dispose();
        }

        public void SetToolType(ToolType toolType)
        {
            // The stream filters read this field live, but matchingTools is refilled only in
            // StartProcess. A change made after that leaves tools of the old type in the list.
            this.toolType = toolType;
        }

        private bool CheckMachingToolInRange()
        {
            // Any stops at the first match, so later tools in the list are not checked in that
            // update.
            return matchingTools.Any(tool =>
            {
                // Any action point inside counts; the first matching tool in list order becomes
                // triggeredTool, and a tool it replaces stops being used.
                if(tool.ActionPoints.Any(point => area.Contains((!overrideCenter ? transform : overrideCenter).position, point.position)))
                {
                    if(triggeredTool && triggeredTool != tool && triggeredTool.IsUsed)
                        triggeredTool.StopUsing();
                    triggeredTool = tool;
                    return true;
                }

                return false;
            });
        }

        private void OnDrawGizmosSelected()
        {
            area.Draw(
                        (!overrideCenter ? transform : overrideCenter).position
                    );
        }
    }
}
