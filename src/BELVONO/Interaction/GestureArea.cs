/*
 * While a Hand hovers the referenced Interactable, it forms the configured hand gesture, and it
 * returns to the default gesture when the hover ends; other input devices are ignored.
 */
using UnityEngine;
using UniRx;
using BELVONO.Input;
using HandGestures;

namespace BELVONO.Interaction
{
public class GestureArea : MonoBehaviour
{
	[SerializeField]
	private Interactable interactable;
	[SerializeField]
	private HandGestures.HandGestureType handGesture;

	/// <summary>
	/// Subscribed only while enabled, so a disabled area stops changing gestures.
	/// </summary>
	private void OnEnable()
	{
		interactable.onHoverStart += FormGesture;
		interactable.onHoverEnd += FormDefaultGesture;
	}

	private void OnDisable()
	{
		interactable.onHoverStart -= FormGesture;
		interactable.onHoverEnd -= FormDefaultGesture;
	}

	private void FormGesture(InputDevice input)
	{
		if (input is Hand)
		{
			((Hand)input).Gestures.FormGesture(handGesture, true);
		}
	}

	private void FormDefaultGesture(InputDevice input)
	{
		if (input is Hand)
		{
			((Hand)input).Gestures.FormDefaultGesture();
		}
	}
}
}
