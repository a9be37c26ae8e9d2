// Highlight of the older props editor: an outline shown while the component is enabled.
using UnityEngine;

public class QuickOutline : MonoBehaviour
{
}
