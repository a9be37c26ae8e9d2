/*
 * Destroys a chosen GameObject when the add-on stops, and a forced stop does the same through the
 * base class.
 */
using UnityEngine;

namespace BELVONO.Scenarios
{
    public class DestroyOnCompleteAddOn : AddOn
    {
        [SerializeField]
        private GameObject gameObjectToDestroy;

        public override void StopAddOn()
        {
            Destroy(gameObjectToDestroy);
        }
    }
}
