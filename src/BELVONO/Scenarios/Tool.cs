using System.Collections.Generic;
using UnityEngine;

namespace BELVONO.Scenarios
{
    public enum ToolType
    {
        Screwdriver
    }

    /// <summary>
    /// A tool the trainee handles: registered with ToolsManager while it exists, and marked used
    /// while a task holds it.
    /// </summary>
    public class Tool : MonoBehaviour
    {
        [SerializeField] private ToolType toolType;

        /// <summary>
        /// Points that must reach a task's area, e.g. the tip; without any the tool's own position
        /// counts.
        /// </summary>
        [SerializeField] private Transform[] actionPoints = new Transform[0];

        public ToolType ToolType => toolType;
        public bool IsUsed { get; private set; }
        public IEnumerable<Transform> ActionPoints => actionPoints.Length > 0 ? actionPoints : new[] { transform };

        public void StartUsing()
        {
            IsUsed = true;
        }

        public void StopUsing()
        {
            IsUsed = false;
        }

        private void Start()
        {
            ToolsManager.Instance.Register(this);
        }

        private void OnDestroy()
        {
            if (ToolsManager.Instance != null)
                ToolsManager.Instance.Unregister(this);
        }
    }
}
