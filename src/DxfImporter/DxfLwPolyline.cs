/*
 * Collects a 2D polyline's vertices, thickness, elevation and closed flag from the code/value
 * pairs DxfFile forwards to Process.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Globalization;

namespace DxfImporter
{
    /// <summary>
    /// An open or closed poly line. Closed poly lines are displayed with a 
    /// line between the last and first point. Open poly lines are not.
    /// </summary>
    public class DxfLwPolyline : DxfEntity
    {
        public List<Vector2> vertices = new List<Vector2>();
        public float thickness;
        public float elevation;
        public bool closed;

        /// <summary>
        /// Holds the vertex being built between its code 10 and code 20.
        /// </summary>
        private Vector2 currentVertex;

        public override void Process(int key, string value)
        {
            switch (key)
            {
                case 39:
                    thickness = float.Parse(value, CultureInfo.InvariantCulture.NumberFormat);
                    break;
                case 38:
                    elevation = float.Parse(value, CultureInfo.InvariantCulture.NumberFormat);
                    break;
                // Code 10 starts a vertex with y 0 and code 20 completes and appends it: pairs 10
                // "1", 20 "2", 10 "3", 20 "4" give [(1,2), (3,4)]; an x with no following 20 is
                // overwritten by the next 10.
                case 10:
                    currentVertex = new Vector2(float.Parse(value,  CultureInfo.InvariantCulture.NumberFormat), 0);
                    break;
                case 20:
                    currentVertex.y = float.Parse(value, CultureInfo.InvariantCulture.NumberFormat);
                    vertices.Add(currentVertex);
                    break;
                case 70:
                    ProcessFlags(int.Parse(value));
                    break;
            }
        }

        private void ProcessFlags(int flags)
        {
            // Only bit 1 is read: 129 & 1 = 1 marks it closed, and a later flag lacking the bit
            // does not reset it.
            if ((flags & 1) > 0) closed = true;
        }

        public override string ToString()
        {
            return string.Format("Type: DxfLwPolyline, Thickness: {0}, Elevation: {1}, Vertices: [{2}]", thickness, elevation, string.Join(", ", vertices));
        }
    }
}
