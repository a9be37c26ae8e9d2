/*
 * Builds an ellipse from the code/value pairs DxfFile forwards to Process, keeping its center, a
 * second point, the ratio and the start and end parameters, each set by its own code and printable
 * through ToString.
 */
using UnityEngine;
using System.Globalization;

namespace DxfImporter
{
    /// <summary>
    /// An ellipse element.
    /// </summary>
    public class DxfEllipse : DxfEntity
    {
        public Vector3 center = Vector3.zero;
        /// <summary>
        /// Filled from codes 11, 21 and 31, kept apart from the center's 10, 20 and 30; any axis
        /// not supplied stays zero.
        /// </summary>
        public Vector3 endpoint = Vector3.zero;
        /// <summary>
        /// Set by code 40, while 41 and 42 set the start and end parameters; any that never arrive
        /// stay 0.
        /// </summary>
        public float ratio;
        public float startParameter;
        public float endParameter;

        /// <summary>
        /// Each case parses with the invariant culture and replaces one field, so a repeated code
        /// keeps only its last value and unlisted codes change nothing.
        /// </summary>
        public override void Process(int key, string value)
        {
            switch (key)
            {
                case 10:
                    center.x = float.Parse(value,       CultureInfo.InvariantCulture.NumberFormat);
                    break;
                case 20:
                    center.y = float.Parse(value,       CultureInfo.InvariantCulture.NumberFormat);
                    break;
                case 30:
                    center.z = float.Parse(value,       CultureInfo.InvariantCulture.NumberFormat);
                    break;
                case 11:
                    endpoint.x = float.Parse(value,     CultureInfo.InvariantCulture.NumberFormat);
                    break;
                case 21:
                    endpoint.y = float.Parse(value,     CultureInfo.InvariantCulture.NumberFormat);
                    break;
                case 31:
                    endpoint.z = float.Parse(value,     CultureInfo.InvariantCulture.NumberFormat);
                    break;
                case 40:
                    ratio = float.Parse(value,          CultureInfo.InvariantCulture.NumberFormat);
                    break;
                case 41:
                    startParameter = float.Parse(value, CultureInfo.InvariantCulture.NumberFormat);
                    break;
                case 42:
                    endParameter = float.Parse(value,   CultureInfo.InvariantCulture.NumberFormat);
                    break;
            }
        }

        /// <summary>
        /// Puts all five fields on one line, each vector in Unity's default Vector3 text form.
        /// </summary>
        public override string ToString()
        {
            return string.Format("Type: DxfEllipse, Center: {0}, Endpoint: {1}, Ratio: {2}, Start parameter: {3}, End parameter: {4}",
                center,
                endpoint,
                ratio,
                startParameter,
                endParameter
            );
        }
    }
}
