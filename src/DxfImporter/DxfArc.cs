/*
 * Builds an arc from the DXF code/value pairs that DxfFile hands to Process one at a time, each
 * recognised code overwriting a single field.
 */
using System.Globalization;
using UnityEngine;

namespace DxfImporter
{
    /// <summary>
    /// An arc element.
    /// </summary>
    public class DxfArc : DxfEntity
    {
        /// <summary>
        /// Each axis is set by its own code, so any axis whose code never arrives stays at zero.
        /// </summary>
        public Vector3 center = Vector3.zero;
        public float startAngle;
        public float endAngle;

        /// <summary>
        /// Codes other than 10, 20, 30, 50 and 51 are ignored; values parse with the invariant
        /// culture, so "12.5" reads the same under any locale and a malformed value throws.
        /// </summary>
        public override void Process(int key, string value)
        {
            switch (key)
            {
                case 10:
                    center.x = float.Parse(value, CultureInfo.InvariantCulture.NumberFormat);
                    break;
                case 20:
                    center.y = float.Parse(value, CultureInfo.InvariantCulture.NumberFormat);
                    break;
                case 30:
                    center.z = float.Parse(value, CultureInfo.InvariantCulture.NumberFormat);
                    break;
                case 50:
                    startAngle = float.Parse(value, CultureInfo.InvariantCulture.NumberFormat);
                    break;
                case 51:
                    endAngle = float.Parse(value, CultureInfo.InvariantCulture.NumberFormat);
                    break;
            }
        }

        public override string ToString()
        {
            return string.Format("Type: DxfArc, Center: {0}, Start angle: {1}, End angle: {2}", center, startAngle, endAngle);
        }
    }
}
