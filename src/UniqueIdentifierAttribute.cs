/*
 * Marker attribute with no data, placed on DisabilityProblem.uniqueIdentifier.
 */
using UnityEngine;

public class UniqueIdentifierAttribute : PropertyAttribute
{
    public UniqueIdentifierAttribute ()
    {
    }
}
