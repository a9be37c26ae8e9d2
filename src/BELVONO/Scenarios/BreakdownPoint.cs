/*
 * Base component for a breakable scene object. It is both the live point the manager switches and
 * the entry saved for it; the Default and Broken hook pairs are empty virtuals for subclasses.
 */
using System;
using UnityEngine;

namespace BELVONO.Scenarios {
    [Serializable]
    public abstract class BreakdownPoint : MonoBehaviour, IBreakdownPoint, IBreakdownEntry {

        [SerializeField, UniqueIdentifier]
        private string uuid;

        [SerializeField]
        private string name;

        /// <summary>
        /// An empty uuid gets a new GUID on first read, stored in the field so that later reads
        /// match.
        /// </summary>
        public string Uuid => string.IsNullOrEmpty(uuid) ? uuid = Guid.NewGuid().ToString() : uuid;
        public string Name => name;

        public bool IsBroken { get; private set; }

        public virtual void SetBroken(bool isBroken) {
            IsBroken = isBroken;
        }

        public virtual void SetupDefault() {
        }

        public virtual void StartDefault() {
        }

        public virtual void UpdateDefault(float progress) {
        }

        public virtual void StopDefault() {
        }

        public virtual void SetupBroken() {
        }

        public virtual void StartBroken() {
        }

        public virtual void UpdateBroken(float progress) {
        }

        public virtual void StopBroken() {
        }
    }
}
