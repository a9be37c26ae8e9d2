/*
 * Asset holding a hint's message, targeted disability flags, triggering event, show-once flag and
 * the menu item it watches.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "DisabilityHint", menuName = "DisabilityHint")]
public class DisabilityHintTemplate : ScriptableObject
{
    [UniqueIdentifier]
    public string uniqueIdentifier;

    public bool displayOnce;

    [EnumFlag]
    public Disability disabilities;

    public DisabilityHintEvent displayEvent;

    [TextArea]
    public string message;

    [Space]
    public MenuItemTemplate menuItemSelected;
}
