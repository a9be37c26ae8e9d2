using System;
using UnityEngine;
using UnityEngine.UI;
namespace BELVONO
{
    /// <summary>
    /// Item in menu. Generate name and target for demand.
    /// </summary>
    public class MenuItem : MonoBehaviour
    {
        public MenuItemTemplate template;
        [SerializeField] public ErgoON.Edytor.Outline outline;
        /// <summary>
        /// Assigned at runtime and excluded from serialization, so it is null in saved data.
        /// </summary>
        [NonSerialized]
        public GameObject spawnedPrefab;
    }
}
