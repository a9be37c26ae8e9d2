/*
 * A trigger that fires on each Tick during which the configured key went down in that same frame,
 * according to Unity's GetKeyDown.
 */
using UniRx;
using UnityEngine;

namespace BELVONO.Scenarios.Events
{
    public class KeyPressEventTrigger : EventTrigger
    {
        [SerializeField] private KeyCode keyCode;

        public override void Tick()
        {
            if(UnityEngine.Input.GetKeyDown(keyCode))
            {
                Trigger();
            }
        }
    }
}
