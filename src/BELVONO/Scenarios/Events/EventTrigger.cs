/*
 * Base for scene triggers: each Tick checks a condition and, when it holds, emits a unit value on
 * TriggerStream.
 */
using UniRx;
using UnityEngine;

namespace BELVONO.Scenarios.Events
{
    public abstract class EventTrigger : MonoBehaviour
    {
        public IObservable<Unit> TriggerStream => triggerSubject.AsObservable();
        private Subject<Unit> triggerSubject = new Subject<Unit>();

        public abstract void Tick();

        protected void Trigger()
        {
            triggerSubject.OnNext(Unit.Default);
        }
    }
}
