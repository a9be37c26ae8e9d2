using UnityEngine;

/// <summary>
/// On-screen sticks for the desktop FPS input: left walks, right looks.
/// </summary>
public class MobileJoysticks : MonoBehaviour
{
    public UIJoystick left;
    public UIJoystick right;
}
