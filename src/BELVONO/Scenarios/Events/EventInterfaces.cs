/*
 * Simulation events start at the moment their Behaviour names, and trigger behaviours emit on
 * TriggerStream once the triggers fed to them fire.
 */
using System.Collections.Generic;
using UniRx;

namespace BELVONO.Scenarios.Events
{
    public interface ISimulationEvent
    {
        SimulationEvent.StartBehaviour Behaviour { get; }
        void StartEvent();
    }

    public interface IEventTriggerBehaviour
    {
        IObservable<Unit> TriggerStream { get; }
        void FeedTriggers(List<EventTrigger> triggers);
    }

    public enum EventTriggerBehaviourType
    {
        AnyTrigger,
        AllTriggers
    }
}
