using System.Collections.Generic;
using UniRx;
using UnityEngine;

namespace BELVONO.Scenarios.Events
{
    /// <summary>
    /// A simulation event that completes when its triggers fire as its behaviour type asks (any
    /// one, or all).
    /// </summary>
    public class TriggerSimulationEvent : SimulationEvent
    {
        [SerializeField] private EventTriggerBehaviourType behaviourType;
        [SerializeField] private List<EventTrigger> triggers = new List<EventTrigger>();

        protected override void OnStart()
        {
            IEventTriggerBehaviour triggerBehaviour = EventTriggerBehaviourFactory.GetEventBehaviour(behaviourType);
            triggerBehaviour.FeedTriggers(triggers);
            triggerBehaviour.TriggerStream.Subscribe(_ => CompleteEvent());
        }

        /// <summary>
        /// The triggers test their conditions only when ticked, once per update.
        /// </summary>
        protected override void OnUpdate()
        {
            triggers.ForEach(trigger => trigger.Tick());
        }
    }
}
