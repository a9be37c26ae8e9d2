using System.Collections.Generic;
using UniRx;
using UnityEngine;

namespace BELVONO.Scenarios
{
    /// <summary>
    /// The registry of the scene's tools, with streams of tools registering and leaving.
    /// </summary>
    public class ToolsManager : MonoBehaviour
    {
        public static ToolsManager Instance { get; private set; }

        private List<Tool> tools = new List<Tool>();
        private Subject<Tool> toolRegisteredSubject = new Subject<Tool>();
        private Subject<Tool> toolUnregisteredSubject = new Subject<Tool>();

        public IEnumerable<Tool> AllTools => tools;
        public IObservable<Tool> ToolRegisteredStream => toolRegisteredSubject.AsObservable();
        public IObservable<Tool> ToolUnregisteredStream => toolUnregisteredSubject.AsObservable();

        private void Awake()
        {
            Instance = this;
        }

        /// <summary>
        /// A new list each call, so the caller may change it.
        /// </summary>
        public List<Tool> GetTools(ToolType toolType)
        {
            return tools.FindAll(tool => tool.ToolType == toolType);
        }

        public void Register(Tool tool)
        {
            if (tools.Contains(tool))
                return;
            tools.Add(tool);
            toolRegisteredSubject.OnNext(tool);
        }

        public void Unregister(Tool tool)
        {
            if (tools.Remove(tool))
                toolUnregisteredSubject.OnNext(tool);
        }
    }
}
