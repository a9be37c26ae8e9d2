using UnityEngine;

/// <summary>
/// Math helpers missing from Mathf.
/// </summary>
public static class MathfExtensions
{
    public static float Abs(float value)
    {
        return Mathf.Abs(value);
    }
}

public static class Vector3Extensions
{
    /// <summary>
    /// Point at t on the cubic Bezier curve from start to end, pulled towards startHandle near the
    /// start and towards endHandle near the end.
    /// </summary>
    public static Vector3 BezierLerp(Vector3 start, Vector3 startHandle, Vector3 end, Vector3 endHandle, float t)
    {
        float u = 1f - t;
        return u * u * u * start + 3f * u * u * t * startHandle + 3f * u * t * t * endHandle + t * t * t * end;
    }

    /// <summary>
    /// Two unit vectors perpendicular to each other and to direction; the first is also
    /// perpendicular to reference (or to a world axis when reference is parallel to direction).
    /// </summary>
    public static void CalculatePerpedicularVectors(Vector3 direction, Vector3 reference, out Vector3 first, out Vector3 second)
    {
        first = Vector3.Cross(direction, reference);
        if (first.sqrMagnitude < 1e-6f) first = Vector3.Cross(direction, Mathf.Abs(direction.y) < 0.9f ? Vector3.up : Vector3.right);
        first.Normalize();
        second = Vector3.Cross(direction, first).normalized;
    }
}

public static class DebugExtensions
{
    /// <summary>
    /// Draws the 12 edges of an axis-aligned box with Debug.DrawLine.
    /// </summary>
    public static void DrawWiredCube(Vector3 center, Vector3 size, Color color)
    {
        // Corner i takes +half on axis k when bit k of i is set; each edge joins two corners that
        // differ in one bit.
        for (int i = 0; i < 8; i++)
        {
            for (int axis = 1; axis < 8; axis <<= 1)
            {
                if ((i & axis) == 0) Debug.DrawLine(Corner(center, size, i), Corner(center, size, i | axis), color);
            }
        }
    }

    static Vector3 Corner(Vector3 center, Vector3 size, int i)
    {
        return center + 0.5f * new Vector3((i & 1) == 0 ? -size.x : size.x, (i & 2) == 0 ? -size.y : size.y, (i & 4) == 0 ? -size.z : size.z);
    }
}

public static class GizmosExtensions
{
    /// <summary>
    /// Draws a wire cylinder around axis up: the two end circles and four side lines.
    /// </summary>
    public static void DrawCylinder(Vector3 center, Vector3 up, float radius, float height)
    {
        const int segments = 24;
        up = up.normalized;
        Vector3Extensions.CalculatePerpedicularVectors(up, Vector3.right, out Vector3 a, out Vector3 b);
        Vector3 top = center + up * height / 2f, bottom = center - up * height / 2f;

        for (int i = 0; i < segments; i++)
        {
            float from = i * Mathf.PI * 2f / segments, to = (i + 1) * Mathf.PI * 2f / segments;
            Vector3 p = radius * (Mathf.Sin(from) * a + Mathf.Cos(from) * b), q = radius * (Mathf.Sin(to) * a + Mathf.Cos(to) * b);
            Gizmos.DrawLine(top + p, top + q);
            Gizmos.DrawLine(bottom + p, bottom + q);
            if (i % (segments / 4) == 0) Gizmos.DrawLine(top + p, bottom + p);
        }
    }
}
