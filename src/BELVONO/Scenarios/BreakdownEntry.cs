/*
 * Plain data record of one breakdown state, keyed by Uuid with a display name. After construction,
 * only the broken flag can change, through SetBroken.
 */
using UnityEngine;

namespace BELVONO.Scenarios {
    public class BreakdownEntry : IBreakdownEntry {
        public string Uuid { get; private set; }
        public string Name { get; private set; }
        public bool IsBroken { get; private set; }

        public BreakdownEntry(string uuid, string name, bool isBroken) {
            Uuid = uuid;
            Name = name;
            IsBroken = isBroken;
        }
        
        public void SetBroken(bool isBroken) {
            IsBroken = isBroken;
        }
    }
}
