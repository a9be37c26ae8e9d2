/*
 * Combines the streams of several EventTrigger components into one stream that emits once. The
 * factory picks the combining rule from the enum value. FeedTriggers must be called before
 * TriggerStream is read, because it stores the trigger list and builds the stream; until then
 * TriggerStream is null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UniRx;

namespace BELVONO.Scenarios.Events
{
    public static class EventTriggerBehaviourFactory
    {
        public static IEventTriggerBehaviour GetEventBehaviour(EventTriggerBehaviourType behaviourType)
        {
            switch (behaviourType)
            {
                case EventTriggerBehaviourType.AnyTrigger:
                    return new AnyTriggerBehaviour();
                case EventTriggerBehaviourType.AllTriggers:
                    return new AllTriggerBehaviour();
                default:
                    // An enum value with no case here throws rather than returning null.
                    throw new Exception($"Event behaviour type \" {behaviourType} \" not implemented!");
            }
        }
    }

    public class AllTriggerBehaviour : EventTriggerBehaviour
    {
        public override IObservable<Unit> TriggerStream { get; protected set; }

        protected override void SetupBehaviour()
        {
            // Zip pairs the nth emission of every trigger, so it emits only once each trigger has
            // fired at least once. For example, with triggers A and B, A firing twice and then B
            // once gives a single emission, at B's firing. Take(1) ends the stream after that
            // first full set.
            TriggerStream = triggers.Select(trigger => trigger.TriggerStream).Zip().Take(1).AsSingleUnitObservable();
        }
    }

    public class AnyTriggerBehaviour : EventTriggerBehaviour
    {
        public override IObservable<Unit> TriggerStream { get; protected set; }

        protected override void SetupBehaviour()
        {
            // Whichever trigger fires first passes through Merge, and Take(1) then completes the
            // stream, so later firings from any trigger are ignored.
            TriggerStream = triggers.Select(trigger => trigger.TriggerStream)
                .Merge()
                .Take(1);
        }
    }

    public abstract class EventTriggerBehaviour : IEventTriggerBehaviour
    {
        protected List<EventTrigger> triggers;
        public abstract IObservable<Unit> TriggerStream { get; protected set; }
        protected abstract void SetupBehaviour();

        public void FeedTriggers(List<EventTrigger> triggers)
        {
            this.triggers = triggers;
            // SetupBehaviour reads the triggers field, so it must run after the assignment above.
            SetupBehaviour();
        }
    }
}
