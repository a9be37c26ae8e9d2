/*
 * Serializable snapshot of a transform's world pose. SQuaternion stores the four rotation
 * components as plain floats and converts implicitly both ways. STransform can therefore copy a
 * Transform's position and rotation, and ApplyTo writes them back later.
 */
using UnityEngine;

[System.Serializable]
public struct SQuaternion
{
    public float x, y, z, w;

    public SQuaternion(Quaternion from)
    {
        x = from.x; y = from.y; z = from.z; w = from.w;
    }

    public static implicit operator SQuaternion(Quaternion from)
    {
        return new SQuaternion(from);
    }

    public static implicit operator Quaternion(SQuaternion from)
    {
        return new Quaternion(from.x, from.y, from.z, from.w);
    }
}

[System.Serializable]
public class STransform
{
    public SVector3 position;
    public SQuaternion rotation;

    public STransform(Transform from)
    {
        position = from.position;
        rotation = from.rotation;
    }

    public void ApplyTo(Transform to)
    {
        to.position = position;
        to.rotation = rotation;
    }
}
