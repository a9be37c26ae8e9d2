/*
 * Asset describing one problem: the disability flags it concerns, its severity, the event that
 * displays it, and a message.
 */
using UnityEngine;

[CreateAssetMenu (fileName = "DisabilityProblem", menuName = "DisabilityProblem")]
public class DisabilityProblem : ScriptableObject
{
    [UniqueIdentifier]
    public string uniqueIdentifier;
    [EnumFlag]
    public Disability disabilities;
    public DisabilityProblemSeverity severity;
    public DisabilityProblemEvent displayEvent;

    [TextArea]
    public string message;
}
