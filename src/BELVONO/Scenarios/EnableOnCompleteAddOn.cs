/*
 * Activates a chosen GameObject when the add-on stops, including a forced stop through the base
 * class.
 */
using UnityEngine;

namespace BELVONO.Scenarios
{
    public class EnableOnCompleteAddOn : AddOn
    {
        [SerializeField]
        private GameObject objectToEnable;

        public override void StopAddOn()
        {
            base.StopAddOn();

            objectToEnable.SetActive(true);
        }
    }
}
