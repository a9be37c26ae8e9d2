using UnityEngine;

/// <summary>
/// Highlight of the older props editor: an outline shown while the component is enabled.
/// </summary>
public class QuickOutline : MonoBehaviour
{
}
