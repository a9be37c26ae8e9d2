/*
 * Holds a line segment's start and end points, filled one coordinate at a time as DxfFile passes
 * code/value pairs to Process.
 */
using UnityEngine;
using System.Globalization;

namespace DxfImporter
{
    /// <summary>
    /// A straight line.
    /// </summary>
    public class DxfLine : DxfEntity
    {

        /// <summary>
        /// Codes 10, 20 and 30 set start, and 11, 21 and 31 set end; axes never supplied keep the
        /// struct default of zero.
        /// </summary>
        public Vector3 start;
        public Vector3 end;

        /// <summary>
        /// Unlisted codes are ignored; parsing uses the invariant culture, so a dot is the decimal
        /// mark and malformed text throws.
        /// </summary>
        public override void Process(int key, string value)
        {
            switch (key)
            {
                case 10:
                    start.x = float.Parse(value, CultureInfo.InvariantCulture.NumberFormat);
                    break;
                case 20:
                    start.y = float.Parse(value, CultureInfo.InvariantCulture.NumberFormat);
                    break;
                case 30:
                    start.z = float.Parse(value, CultureInfo.InvariantCulture.NumberFormat);
                    break;
                case 11:
                    end.x = float.Parse(value, CultureInfo.InvariantCulture.NumberFormat);
                    break;
                case 21:
                    end.y = float.Parse(value, CultureInfo.InvariantCulture.NumberFormat);
                    break;
                case 31:
                    end.z = float.Parse(value, CultureInfo.InvariantCulture.NumberFormat);
                    break;
            }
        }

        public override string ToString()
        {
            return string.Format("Type: DxfLine, Start: {0}, End: {1}", start, end);
        }
    }
}
