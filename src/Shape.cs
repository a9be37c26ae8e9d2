/// <summary>
/// The shape of an area (ShapeArea, ObjectPositionEventTrigger).
/// </summary>
public enum Shape
{
    Box,
    Cylinder,
    Sphere
}
