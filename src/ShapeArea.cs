/*
 * Serializable settings for a box, upright cylinder or sphere region, tested through Contains with
 * a caller-supplied center plus an offset.
 */
using UnityEngine;

[System.Serializable]
public class ShapeArea
{
    [SerializeField]
    protected Shape areaShape;

    [SerializeField]
    protected float radius = 1;
    [SerializeField]
    protected float height = 1;
    [SerializeField]
    protected Vector3 size = Vector3.one;
    [SerializeField]
    protected Vector3 offset;

    [SerializeField]
    protected bool ignoreXAxis;
    [SerializeField]
    protected bool ignoreYAxis = true;
    [SerializeField]
    protected bool ignoreZAxis;

    public Shape AreaShape { get => areaShape; }
    public float Radius { get => radius; }
    public Vector3 Size { get => size; }

    public bool Contains(Vector3 areaCenter, Vector3 point)
    {
        // Each ignored axis takes the center's coordinate, so it adds nothing to the distance. Y
        // is ignored by default, which makes height and size.y irrelevant unless that is changed.
        Vector3 center = areaCenter + offset;
        point.x = ignoreXAxis ? center.x : point.x;
        point.y = ignoreYAxis ? center.y : point.y;
        point.z = ignoreZAxis ? center.z : point.z;
        switch (areaShape)
        {
            case Shape.Box:
                // Box edges count as inside (<=), cylinder and sphere edges do not (<). For
                // example, with size (2,2,2), center at the origin, point (1,5,0) and Y ignored, y
                // becomes 0 and |1| <= 1, so the point is inside.
                Vector3 vec = point - center;
                return (MathfExtensions.Abs(vec.x) <= size.x / 2) && (MathfExtensions.Abs(vec.y) <= size.y / 2) && (MathfExtensions.Abs(vec.z) <= size.z / 2);
            case Shape.Cylinder:
                // Upright: the radius is checked in the XZ plane and the height along y.
                return Mathf.Abs(center.y - point.y) < height / 2 && Vector2.Distance(new Vector2(center.x, center.z), new Vector2(point.x, point.z)) < radius;
            case Shape.Sphere:
                return Vector3.Distance(center, point) < radius;
        }

        return false;
    }

    public void Draw(Vector3 center, Color color)
    {

    }

    public void Draw(Vector3 center)
    {
    }
}
