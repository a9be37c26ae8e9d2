using UnityEngine;

/// <summary>
/// Serialisable Vector3, converted implicitly both ways (Unity's Vector3 is not serialisable).
/// </summary>
[System.Serializable]
public struct SVector3
{
    public float x, y, z;

    public SVector3(Vector3 from)
    {
        x = from.x; y = from.y; z = from.z;
    }

    public static implicit operator SVector3(Vector3 from)
    {
        return new SVector3(from);
    }

    public static implicit operator Vector3(SVector3 from)
    {
        return new Vector3(from.x, from.y, from.z);
    }
}
