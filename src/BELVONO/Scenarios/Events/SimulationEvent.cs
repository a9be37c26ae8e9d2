using UnityEngine;
using UniRx;
using System;

namespace BELVONO.Scenarios.Events
{
    /// <summary>
    ///     Represents an event that occurs during a task.
    /// </summary>
    [RequireComponent(typeof(Task))]
    public abstract class SimulationEvent : MonoBehaviour, ISimulationEvent
    {
        [SerializeField]
        private StartBehaviour behaviour;

        /// <summary>
        /// Emits every state change, so subscribers see Started and Completed in the order SetState
        /// runs.
        /// </summary>
        private Subject<State> stateChangedSubject = new Subject<State>();

        /// <summary>
        /// Defaults to Waiting, the first enum member, so a new event can be started once.
        /// </summary>
        private State state;

        /// <summary>
        ///     When the event should be started.
        /// </summary>
        public enum StartBehaviour
        {
            OnTaskStart,
            OnTaskComplete
        }

        /// <summary>
        ///     Represents the state of the event.
        /// </summary>
        public enum State
        {
            Waiting,
            Started,
            Completed
        }

        /// <summary>
        ///     Called when the event starts.
        /// </summary>
        protected abstract void OnStart();

        /// <summary>
        ///     Called when the event updates.
        /// </summary>
        protected abstract void OnUpdate();

        /// <summary>
        ///     Triggered when the state changes.
        /// </summary>
        public IObservable<State> StateChangedStream
        {
            get { return stateChangedSubject.AsObservable<State>(); }
        }
        /// <summary>
        ///     When the event should be started.
        /// </summary>
        public StartBehaviour Behaviour
        {
            get { return behaviour; }
        }
        /// <summary>
        ///     Starts the event.
        /// </summary>
        public void StartEvent()
        {
            // Only start if waiting.
            if (state == State.Waiting)
            {
                // OnStart runs before the state becomes Started, so a CompleteEvent call inside it
                // is ignored.
                OnStart();
                Debug.Log("Event started: " + name);
                SetState(State.Started);

                // Update until completed.
                Observable.
                EveryUpdate().
                TakeUntil(StateChangedStream.Where(state =>
                {
                    // The lambda parameter shadows the field; it tests the emitted value, not the
                    // stored state.
                    return state == State.Completed;
                })).
                Subscribe(_ =>
                {
                    // Runs once per frame until the Completed state is emitted, which ends the
                    // subscription.
                    OnUpdate();
                });
            }
        }
        /// <summary>
        ///     Marks the event completed.
        /// </summary>
        protected void CompleteEvent()
        {
            // Only complete if started.
            if (state == State.Started)
            {
                Debug.Log("Event completed: " + name);
                // The Completed notification is what stops the per-frame OnUpdate loop started in
                // StartEvent.
                SetState(State.Completed);
            }
        }
        /// <summary>
        ///     Sets the event's state.
        /// </summary>
        /// <param name="state"></param>
        private void SetState(State state)
        {
            // The field is set before notifying, so subscribers reading the state see the new
            // value.
            this.state = state;
            stateChangedSubject.OnNext(state);
        }
    }
}
