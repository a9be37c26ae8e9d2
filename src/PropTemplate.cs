using UnityEngine;

public enum PropType
{
    Wall,
    Static,
    Dynamic
}

public enum SpecialPropType
{
    None,
    Desk,
    Chair,
    Door,
    Lamp,
    Computer
}

public enum PropAreaType
{
    Occupied
}

/// <summary>
/// Template of a prop: the prefab spawned for it (kept inactive), its kind, and its size in metres
/// before scaling (x width, y height, z depth).
/// </summary>
[CreateAssetMenu(fileName = "PropTemplate", menuName = "PropTemplate")]
public class PropTemplate : ScriptableObject
{
    [UniqueIdentifier]
    public string uniqueIdentifier;

    public GameObject prefab;
    public PropType propType;
    public SpecialPropType specialPropType;

    public Vector3 dimensions = Vector3.one;
    public float distanceFromFloor;
}
