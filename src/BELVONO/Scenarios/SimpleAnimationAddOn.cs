/*
 * Plays a SimpleAnimation forward on start and backward on stop by setting the speed of its first
 * state. InitalizeState rewinds and stops it once, from Unity's Start or from SetupAddOn,
 * whichever runs first.
 */
using System.Linq;

namespace BELVONO.Scenarios {
    public class SimpleAnimationAddOn : AddOn {
        public SimpleAnimation simpleAnimation;

        private bool initialized;

        private void InitalizeState() {
            if (!initialized) {
                simpleAnimation.Rewind();
                simpleAnimation.Stop();
                initialized = true;
            }
        }

        private void Start() {
            InitalizeState();
        }

        public override void SetupAddOn() {
            base.SetupAddOn();
            InitalizeState();
        }

        public override void StartAddOn() {
            base.StartAddOn();
            simpleAnimation.Stop();
            simpleAnimation.GetStates().First().speed = 1f;
            simpleAnimation.Play();
        }

        public override void StopAddOn() {
            base.StopAddOn();
            // A speed of -1 runs the first state in reverse.
            simpleAnimation.GetStates().First().speed = -1f;
            simpleAnimation.Play();
        }
    }
}
