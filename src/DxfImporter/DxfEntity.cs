using UnityEngine;

namespace DxfImporter
{
    /// <summary>
    /// An entity class base of all specific DXF elements.
    /// </summary>
    public class DxfEntity
    {
        /// <summary>
        /// Receives one group code and value pair; the base ignores every code.
        /// </summary>
        public virtual void Process(int key, string value)
        {
        }
    }
}
