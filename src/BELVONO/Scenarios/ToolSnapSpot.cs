/*
 * Holds at most one tool. The first tool whose collider enters the trigger is kept, and other
 * tools are ignored until that one leaves. Each snap and each release is sent out on its own
 * stream.
 */
using UniRx;
using UnityEngine;

namespace BELVONO.Scenarios
{
    /// <summary>
    /// A place for one tool: its trigger collider reports the tool that enters and when it leaves.
    /// </summary>
    public class ToolSnapSpot : MonoBehaviour
    {
        private Subject<Tool> toolEnteredSubject = new Subject<Tool>();
        private Subject<Tool> toolLeftSubject = new Subject<Tool>();

        public Tool SnappedTool { get; private set; }
        public bool Occupied => SnappedTool != null;
        public IObservable<Tool> ToolEnteredStream => toolEnteredSubject.AsObservable();
        public IObservable<Tool> ToolLeftStream => toolLeftSubject.AsObservable();

        private void OnTriggerEnter(Collider other)
        {
            // Searching up the parents lets a collider on a child object of a tool count as that
            // tool.
            Tool tool = other.GetComponentInParent<Tool>();
            if (tool == null || Occupied)
                return;
            SnappedTool = tool;
            toolEnteredSubject.OnNext(tool);
        }

        private void OnTriggerExit(Collider other)
        {
            Tool tool = other.GetComponentInParent<Tool>();
            // Only the snapped tool's exit frees the spot. A tool that was turned away because the
            // spot was occupied leaves without an event.
            if (tool == null || tool != SnappedTool)
                return;
            SnappedTool = null;
            toolLeftSubject.OnNext(tool);
        }
    }
}
