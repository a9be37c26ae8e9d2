/*
 * A trigger that fires on each Tick while the target's position lies inside a box, cylinder or
 * sphere. The shape is centred at this object's position plus offset. Axes flagged as ignored are
 * collapsed onto the centre before the test, so the shape is checked only in the remaining
 * dimensions. Every test draws debug cubes at the tested point and the centre. The outline is
 * drawn as a gizmo when the object is selected and drawArea is set.
 */
using UniRx;
using UnityEngine;

namespace BELVONO.Scenarios.Events
{
    public class ObjectPositionEventTrigger : EventTrigger
    {
        [SerializeField] private Transform target;

        [SerializeField] private Vector3 offset;
        [SerializeField] private Shape triggerArea;
        [Space]
        [Header("Box")]
        [SerializeField] private Vector3 size;
        [Space]
        [Header("Cylinder")]
        [SerializeField] private float height;
        [SerializeField] private float cylinderRadius;
        [Space]
        [Header("Sphere")]
        [SerializeField] private float sphereRadius;

        [Space]
        [SerializeField] private bool ignoreXAxis;
        [SerializeField] private bool ignoreYAxis;
        [SerializeField] private bool ignoreZAxis;

        [Space]
        [SerializeField] private bool drawArea;

        public override void Tick()
        {
            // Fires on every tick the target stays inside, not only when it enters.
            if(CheckPointInRange(target.position))
            {
                Trigger();
            }
        }

        protected bool CheckPointInRange(Vector3 point)
        {
            Vector3 centerPoint = transform.position + offset;
            // Copying the centre's coordinate makes that axis difference zero, so the axis always
            // passes. For example, with ignoreYAxis set, a target 5 units above a box centre still
            // counts.
            point.x = ignoreXAxis ? centerPoint.x : point.x;
            point.y = ignoreYAxis ? centerPoint.y : point.y;
            point.z = ignoreZAxis ? centerPoint.z : point.z;

            DebugExtensions.DrawWiredCube(point, Vector3.one, Color.blue);
            DebugExtensions.DrawWiredCube(centerPoint, Vector3.one, Color.red);

            switch (triggerArea)
            {
                case Shape.Box:
                    // Compares against half extents with a strict less-than. A size of (2,2,2)
                    // accepts only points less than 1 from the centre on every axis; a point
                    // exactly on a face is outside.
                    return Mathf.Abs(centerPoint.x - point.x) < size.x / 2 &&
                        Mathf.Abs(centerPoint.y - point.y) < size.y / 2 &&
                        Mathf.Abs(centerPoint.z - point.z) < size.z / 2;
                case Shape.Cylinder:
                    // Height runs along y, as the gizmo draws it, so the radius is measured in x and z.
                    return Mathf.Abs(centerPoint.y - point.y) < height / 2 &&
                        Vector2.Distance(new Vector2(centerPoint.x, centerPoint.z), new Vector2(point.x, point.z)) < cylinderRadius;
                case Shape.Sphere:
                    // Strict comparison, so a point exactly at sphereRadius from the centre does
                    // not count.
                    return Vector3.Distance(centerPoint, point) < sphereRadius;
                default:
                    // Any other Shape value never triggers.
                    return false;
            }
        }

        private void OnDrawGizmosSelected()
        {
            if(drawArea)
            {
                // Uses the same centre as CheckPointInRange, but the drawing does not reflect the
                // ignore-axis flags.
                Vector3 centerPoint = transform.position + offset;
                Gizmos.color = Color.white;
                switch (triggerArea)
                {
                    case Shape.Box:
                        Gizmos.DrawWireCube(centerPoint, size);
                        break;
                    case Shape.Cylinder:
                        // Vector3.up as the axis matches the y-based height test in
                        // CheckPointInRange.
                        GizmosExtensions.DrawCylinder(centerPoint, Vector3.up, cylinderRadius, height);
                        break;
                    case Shape.Sphere:
                        Gizmos.DrawWireSphere(centerPoint, sphereRadius);
                        break;
                }
            }
        }
    }
}
