using UniRx;
using UnityEngine;
using BELVONO.Scenarios;
using BELVONO.Scenarios.Events;

namespace BELVONO.Scenarios
{
    public class SimulationEventTask : Task
    {
        [SerializeField] private SimulationEvent simulationEvent;
        [SerializeField] private SimulationEvent.State requiredState = SimulationEvent.State.Completed;

        public override void StartProcess()
        {
            base.StartProcess();

            // Completes when the event reports requiredState; all other states are filtered out, and
            // the subscription ends when the task completes.
            simulationEvent.StateChangedStream.Where(
                state => state == requiredState
            ).TakeUntil(CompletedStream).Subscribe(
                _ => FullfillProgress()
            );
        }
    }
}
