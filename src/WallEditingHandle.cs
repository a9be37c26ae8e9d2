/*
 * Component storing a wall reference and a point, with no behaviour of its own.
 */
using UnityEngine;

public class WallEditingHandle : MonoBehaviour
{
    public Wall wall;
    public Vector3 firstPoint;
}
