using System.Collections.Generic;
using UniRx;
using UnityEngine;
using BELVONO.Scenarios.Events;

namespace BELVONO.Scenarios
{
    /// <summary>
    /// Base of every task, a scenario step that drives the add-ons and simulation events on its
    /// GameObject. Progress reaching 1 triggers and completes the task once; a forced completion
    /// skips the trigger. The raport goes out on CompletedStream.
    /// </summary>
    public abstract class Task : MonoBehaviour
    {
        /// <summary>
        /// Progress lost per second while DecreaseProgress is called.
        /// </summary>
        [SerializeField] private float decreaseRate = 0.5f;

        private Subject<TaskRaport> completedSubject = new Subject<TaskRaport>();
        private bool started;

        public float Progress { get; private set; }
        public bool IsCompleted { get; private set; }
        public IObservable<TaskRaport> CompletedStream => completedSubject.AsObservable();

        private IEnumerable<IAddOn> AddOns => GetComponents<IAddOn>();

        public virtual void SetupProcess()
        {
            foreach (IAddOn addOn in AddOns)
                addOn.SetupAddOn();
        }

        public virtual void StartProcess()
        {
            started = true;
            foreach (IAddOn addOn in AddOns)
                addOn.StartAddOn();
            StartEvents(SimulationEvent.StartBehaviour.OnTaskStart);
        }

        public virtual void UpdateProcess()
        {
            foreach (IAddOn addOn in AddOns)
                addOn.UpdateAddOn(Progress);
        }

        /// <summary>
        /// Completes without OnTrigger; add-ons are force stopped only if the task started them.
        /// </summary>
        public virtual void ForceCompleteProcess(bool completedCorrectly)
        {
            if (IsCompleted)
                return;
            IsCompleted = true;
            if (started)
                foreach (IAddOn addOn in AddOns)
                    addOn.ForceStopAddOn();
            OnComplete(completedCorrectly);
        }

        protected virtual void OnTrigger()
        {
        }

        protected virtual void OnComplete(bool completedCorrectly)
        {
            StartEvents(SimulationEvent.StartBehaviour.OnTaskComplete);
            completedSubject.OnNext(new TaskRaport(completedCorrectly));
        }

        protected void FullfillProgress()
        {
            SetProgress(1f, true);
        }

        /// <summary>
        /// Clamps to 0..1; a full progress completes the task only when canComplete is set.
        /// </summary>
        protected void SetProgress(float value, bool canComplete)
        {
            if (IsCompleted)
                return;
            Progress = Mathf.Clamp01(value);
            if (canComplete && Progress >= 1f)
                Complete();
        }

        protected void IncreaseProgress(float value)
        {
            SetProgress(Progress + value, true);
        }

        protected void DecreaseProgress()
        {
            SetProgress(Progress - decreaseRate * Time.deltaTime, false);
        }

        /// <summary>
        /// Add-ons see the full progress before they stop, since the base update ran before the
        /// subclass raised it.
        /// </summary>
        private void Complete()
        {
            IsCompleted = true;
            foreach (IAddOn addOn in AddOns)
                addOn.UpdateAddOn(1f);
            foreach (IAddOn addOn in AddOns)
                addOn.StopAddOn();
            OnTrigger();
            OnComplete(true);
        }

        private void StartEvents(SimulationEvent.StartBehaviour behaviour)
        {
            foreach (ISimulationEvent simulationEvent in GetComponents<ISimulationEvent>())
                if (simulationEvent.Behaviour == behaviour)
                    simulationEvent.StartEvent();
        }
    }
}
