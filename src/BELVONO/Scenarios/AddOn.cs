/*
 * Base for scenario add-ons. Every hook is an empty virtual except two: StartAddOn sets
 * HasStarted, and ForceStopAddOn just runs StopAddOn.
 */
using UnityEngine;
using UnityEngine.Events;

namespace BELVONO.Scenarios {
    public abstract class AddOn : MonoBehaviour, IAddOn {

        public bool HasStarted { get; private set; }

        public virtual void SetupAddOn() {}

        public virtual void StartAddOn() {
            // Overrides that skip the base call leave HasStarted false.
            HasStarted = true;
        }

        public virtual void UpdateAddOn(float progress) {}

        public virtual void StopAddOn() {}

        public virtual void ForceStopAddOn() {
            StopAddOn();
        }
    }
}
