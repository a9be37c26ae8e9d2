/*
 * Flips the target object's active state on every hover press, and first adds an Interactable
 * component when the object lacks one.
 */
using BELVONO.Interaction;
using UnityEngine;

public class InteractableToggle : MonoBehaviour
{
    [SerializeField]
    GameObject target;

    private void Start()
    {
        Interactable interactable = GetComponent<Interactable>();
        if (interactable == null) interactable = gameObject.AddComponent<Interactable>();
        interactable.onHoverPressDown += (hovering) => target.SetActive(!target.activeSelf);
    }
}
