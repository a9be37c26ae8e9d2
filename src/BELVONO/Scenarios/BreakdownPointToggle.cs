/*
 * Switches two groups of objects on each SetBroken: enabledDefault is active while working and
 * enabledBroken while broken.
 */
using UnityEngine;

namespace BELVONO.Scenarios {
    public class BreakdownPointToggle : BreakdownPoint {
        public GameObject[] enabledDefault = new GameObject[0];

        public GameObject[] enabledBroken = new GameObject[0];

        public override void SetBroken(bool isBroken) {
            base.SetBroken(isBroken);

            // The broken list is set last, so an object in both lists ends up active exactly when
            // broken.
            SetAll(enabledDefault, !isBroken);
            SetAll(enabledBroken, isBroken);
        }

        private void SetAll(GameObject[] gameObjects, bool active) {
            // Null lists or elements are logged and skipped without stopping the rest.
            if (gameObjects != null) {
                foreach (GameObject g in gameObjects) {
                    if (g != null) {
                        g.SetActive(active);
                    } else {
                        Debug.Log("One of the BreakdownPointToggle object in the list is null in " + name, gameObject);
                    }
                }
            } else {
                Debug.Log("Target objects list in BreakdownPointToggle is null in " + name, this.gameObject);
            }
        }
    }
}
