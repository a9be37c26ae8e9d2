using UnityEngine;

/// <summary>
/// Something that can hold the FocusManager's focus and is told when it loses it.
/// </summary>
public abstract class FocusGrabber : MonoBehaviour
{
    public abstract void OnFocusLost();
}
