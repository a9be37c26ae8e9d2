/*
 * Builds a circle from the code/value pairs DxfFile passes to Process, storing center, radius,
 * thickness and extrusion direction for later use or logging through ToString.
 */
using UnityEngine;
using System.Globalization;

namespace DxfImporter
{
    /// <summary>
    /// A standard circle element.
    /// </summary>
    public class DxfCircle : DxfEntity
    {
        public Vector3 center = Vector3.zero;
        /// <summary>
        /// Starts as (0, 0, 1) and codes 210, 220 and 230 each overwrite one component, so a circle
        /// that supplies only 230 keeps x and y at zero.
        /// </summary>
        public Vector3 extrusionDirection = Vector3.forward;
        public float radius;
        public float thickness;

        /// <summary>
        /// A repeated code simply overwrites the earlier value and unlisted codes fall through;
        /// parsing uses the invariant culture, so decimals need a dot and bad text throws.
        /// </summary>
        public override void Process(int key, string value)
        {
            switch (key)
            {
                case 10:
                    center.x    = float.Parse(value, CultureInfo.InvariantCulture.NumberFormat);
                    break;
                case 20:
                    center.y    = float.Parse(value, CultureInfo.InvariantCulture.NumberFormat);
                    break;
                case 30:
                    center.z    = float.Parse(value, CultureInfo.InvariantCulture.NumberFormat);
                    break;
                case 39:
                    thickness   = float.Parse(value, CultureInfo.InvariantCulture.NumberFormat);
                    break;
                case 40:
                    radius      = float.Parse(value, CultureInfo.InvariantCulture.NumberFormat);
                    break;
                case 210:
                    extrusionDirection.x   = float.Parse(value, CultureInfo.InvariantCulture.NumberFormat);
                    break;
                case 220:
                    extrusionDirection.y = float.Parse(value, CultureInfo.InvariantCulture.NumberFormat);
                    break;
                case 230:
                    extrusionDirection.z = float.Parse(value, CultureInfo.InvariantCulture.NumberFormat);
                    break;
            }
        }

        public override string ToString()
        {
            return string.Format("Type: DxfCircle, Center: {0}, Radius: {1}, Thickness: {2}, Extrusion dir: {3}", center, radius, thickness, extrusionDirection);
        }
    }
}
