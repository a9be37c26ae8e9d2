/*
 * A task driven by an Interactable's hover and press events; if no Interactable is assigned, the
 * one on this object is used. With requirePrimaryButtonDown set, hovering gives half progress and
 * a press completes the task. Otherwise hovering alone completes it.
 */
using UniRx;
using UnityEngine;
using BELVONO.Interaction;
using BELVONO.Input;

namespace BELVONO.Scenarios
{
    public class InteractableTask : Task
    {
        public bool requirePrimaryButtonDown = false;
        public Interactable interactable;

        /// <summary>
        /// Both flags are only ever set to true; ending a hover does not clear them.
        /// </summary>
        private bool triggered = false;
        private bool pressed = false;

        public override void StartProcess()
        {
            base.StartProcess();
            if(interactable == null)
            {
                interactable = GetComponent<Interactable>();
            }
            interactable.onHoverStart += (InputDevice device) => triggered = true;
            interactable.onHoverPressDown += (InputDevice device) => pressed = true;
        }

        public override void UpdateProcess()
        {
            base.UpdateProcess();
            if (triggered)
            {
                // A press that comes before any hover has no effect until a hover also happens.
                if(!requirePrimaryButtonDown || pressed)
                {
                    FullfillProgress();
                }
                else
                {
                    // This is set on every update, so progress holds at 0.5 until a press arrives.
                    SetProgress(0.5f, false);
                }
            }
            else
            {
                SetProgress(0f, false);
            }
        }
    }
}
