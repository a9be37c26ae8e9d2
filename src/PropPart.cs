/*
 * Keeps an identifier and a makePhysical flag, and records the parent it started under.
 */
using UnityEngine;

public class PropPart : MonoBehaviour
{
    [UniqueIdentifier]
    public string uniqueIdentifier;

    public bool makePhysical = false;
    public Transform originalParent;

    void Start()
    {
        originalParent = transform.parent;
    }
}
