/*
 * Turns Unity XR node states into poses and button values on the receiver's head, hands and
 * trackers once per frame, and sends haptic pulses to the hand controllers. ProvideInput first
 * finds the head node. It then marks each device that was Tracking as Lost and sets it back to
 * Tracking only if its node reports a valid position and rotation this frame, so a device that
 * drops out stays Lost. Buttons are then read from legacy input axes and joystick keys. Initialize
 * and Cleanup toggle Unity's own positional tracking, and haptic requests run as coroutines on the
 * receiver.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.XR;

namespace BELVONO.Input
{
/// <summary>
/// Provides VR input through the Unity XR system
/// </summary>
public class VRInputProvider : InputProvider
{
	/// <summary>
	/// Reused each frame; GetNodeStates refills it, so polling does not build a new list.
	/// </summary>
	private readonly List<XRNodeState> xrNodeStates = new List<XRNodeState>();

	//------------------------------------------------------------
	// START InputProvider IMPLEMENTATION
	//------------------------------------------------------------

	public override InputProviderType providerType { get { return InputProviderType.VirtualReality; } }

	public override void Initialize(InputReceiver receiver)
	{
		base.Initialize(receiver);

		// Turns off Unity's automatic positional head tracking while this provider is active;
		// ProvideInput writes the head position itself when trackHeadPosition is set.
		InputTracking.disablePositionalTracking = true;
	}

	public override void Cleanup()
	{
		// Restores Unity's positional tracking when the receiver switches to another provider.
		InputTracking.disablePositionalTracking = false;
	}

	public override void ProvideInput()
	{
		InputTracking.GetNodeStates(xrNodeStates);

		// An empty list only logs a warning; the rest still runs, so every device that was
		// Tracking ends up marked Lost.
		if (xrNodeStates.Count == 0)
		{
			Debug.LogWarning("No XR nodes detected! Make sure that VR is enabled in settings and that headset is connected properly.");
		}

		int trackerIndex = 0;

		Vector3 nodePosition = Vector3.zero;
		Quaternion nodeRotation;
		// Only the first head node is used; if none is found, nodePosition keeps its zero start
		// value and headPosition below is zero.
		foreach (XRNodeState nodeState in xrNodeStates)
		{
			if (nodeState.nodeType == XRNode.Head) // Head Mounted Display
			{
				// The head pose is applied only when both position and rotation are available, and
				// each part is then gated by its receiver flag.
				if (nodeState.TryGetPosition(out nodePosition) && nodeState.TryGetRotation(out nodeRotation))
				{
					if (receiver.trackHeadPosition)
					{
						receiver.Hmd.transform.localPosition = nodePosition;
					}

					if (receiver.trackHeadRotation)
					{
						receiver.Hmd.transform.localRotation = nodeRotation;
					}
				}

				break;
			}
		}

		// The head node's position, which devicesRelativeToHmd measures the other nodes from.
		Vector3 headPosition = nodePosition;

		// Devices tracked last frame are demoted to Lost first, and the loop below promotes only
		// those with a valid pose this frame; devices in any other state are left alone, and with
		// trackHands off the hands stay Lost.
		if (receiver.LeftHand.deviceState == InputDeviceState.Tracking)
		{
			receiver.LeftHand.deviceState = InputDeviceState.Lost;
		}

		if (receiver.RightHand.deviceState == InputDeviceState.Tracking)
		{
			receiver.RightHand.deviceState = InputDeviceState.Lost;
		}

		foreach (Tracker tracker in receiver.Trackers)
		{
			if (tracker.deviceState == InputDeviceState.Tracking)
			{
				tracker.deviceState = InputDeviceState.Lost;
			}
		}

		foreach (XRNodeState nodeState in xrNodeStates)
		{
			switch (nodeState.nodeType)
			{
				case XRNode.LeftHand:
					if (nodeState.TryGetPosition(out nodePosition) && nodeState.TryGetRotation(out nodeRotation))
					{
						if (receiver.trackHands)
						{
							if (receiver.devicesRelativeToHmd)
							{
								// Shifts the raw node position by the gap between the Hmd's world
								// position and the tracked head. For example, node (0.2, 1.2,
								// 0.3), head (0, 1.6, 0) and Hmd at (5, 1.6, 2) give (5.2, 1.2,
								// 2.3). The result is then swung about the Hmd by the receiver's
								// yaw.
								receiver.LeftHand.transform.position = nodePosition + (receiver.Hmd.transform.position - headPosition);
								receiver.LeftHand.transform.RotateAround(receiver.Hmd.transform.position, Vector3.up, receiver.transform.eulerAngles.y);
							}
							else
							{
								receiver.LeftHand.transform.localPosition = nodePosition;
							}

							// This replaces the orientation RotateAround just produced, so in
							// relative mode only its positional swing is kept.
							receiver.LeftHand.transform.localRotation = nodeRotation;

							receiver.LeftHand.deviceState = InputDeviceState.Tracking;
							receiver.LeftHand.Show();
						}
					}

					break;

				case XRNode.RightHand:
					if (nodeState.TryGetPosition(out nodePosition) && nodeState.TryGetRotation(out nodeRotation))
					{
						if (receiver.trackHands)
						{
							if (receiver.devicesRelativeToHmd)
							{
								receiver.RightHand.transform.position = nodePosition + (receiver.Hmd.transform.position - headPosition);
								receiver.RightHand.transform.RotateAround(receiver.Hmd.transform.position, Vector3.up, receiver.transform.eulerAngles.y);
							}
							else
							{
								receiver.RightHand.transform.localPosition = nodePosition;
							}

							receiver.RightHand.transform.localRotation = nodeRotation;

							receiver.RightHand.deviceState = InputDeviceState.Tracking;
							receiver.RightHand.Show();
						}
					}

					break;

				case XRNode.HardwareTracker:
					// trackerIndex counts only trackers that were actually placed, so XR tracker
					// nodes fill receiver.Trackers in node-list order. Nodes without a valid pose,
					// or any node while trackTrackers is off, take no slot.
					if (receiver.Trackers.Length > trackerIndex)
					{
						if (nodeState.TryGetPosition(out nodePosition) && nodeState.TryGetRotation(out nodeRotation))
						{
							if (receiver.trackTrackers)
							{
								if (receiver.devicesRelativeToHmd)
								{
									receiver.Trackers[trackerIndex].transform.position = nodePosition + (receiver.Hmd.transform.position - headPosition);
									receiver.Trackers[trackerIndex].transform.RotateAround(receiver.Hmd.transform.position, Vector3.up, receiver.transform.eulerAngles.y);
								}
								else
								{
									receiver.Trackers[trackerIndex].transform.localPosition = nodePosition;
								}

								receiver.Trackers[trackerIndex].transform.localRotation = nodeRotation;

								receiver.Trackers[trackerIndex].deviceState = InputDeviceState.Tracking;
								receiver.Trackers[trackerIndex].Show();

								trackerIndex++;
							}
						}
					}
					else
					{
						// Logged on each frame in which more tracker nodes are reported than there
						// are slots.
						Debug.LogError(string.Format("Tracker {0} connected, but there is no place for it!", trackerIndex));
					}

					break;
			}
		}

		// UpdateButtons runs before this frame's button values are assigned, for each hand.
		receiver.LeftHand.UpdateButtons();

		// Hysteresis: the trigger counts as pressed above 0.7 and released below 0.65, and in
		// between the previous state is kept, so a value near one threshold does not flicker. For
		// example, after a press a reading of 0.68 keeps it pressed.
		if(UnityEngine.Input.GetAxisRaw("XR_LeftControllerTrigger") > 0.7f)
		{
			receiver.LeftHand.primaryButton = true;
		}
		else if(UnityEngine.Input.GetAxisRaw("XR_LeftControllerTrigger") < 0.65f)
		{
			receiver.LeftHand.primaryButton = false;
		}

		receiver.LeftHand.secondaryButton = UnityEngine.Input.GetKey(KeyCode.JoystickButton8);
		receiver.LeftHand.additionalButton = UnityEngine.Input.GetKey(KeyCode.JoystickButton2);

		receiver.RightHand.UpdateButtons();

		if(UnityEngine.Input.GetAxisRaw("XR_RightControllerTrigger") > 0.7f)
		{
			receiver.RightHand.primaryButton = true;
		}
		else if(UnityEngine.Input.GetAxisRaw("XR_RightControllerTrigger") < 0.65f)
		{
			receiver.RightHand.primaryButton = false;
		}

		receiver.RightHand.secondaryButton = UnityEngine.Input.GetKey(KeyCode.JoystickButton9);
		receiver.RightHand.additionalButton = UnityEngine.Input.GetKey(KeyCode.JoystickButton0);
	}

	/// <summary>
	/// Handles only haptic data aimed at the left or right hand; other targets or data types return
	/// false, so the caller learns nothing was sent.
	/// </summary>
	public override bool SendData(InputDeviceType target, InputDeviceData data)
	{
		// Process haptics
		if (data is InputDeviceHapticData)
		{
			switch (target)
			{
				case InputDeviceType.LeftHand:
				{
					// The pulse sequence runs as a coroutine on the receiver, so it stops if that
					// component is destroyed or its GameObject deactivated.
					receiver.StartCoroutine(SendHapticImpulseCoroutine(XRNode.LeftHand, (InputDeviceHapticData)data));
					return true;
				}

				case InputDeviceType.RightHand:
				{
					receiver.StartCoroutine(SendHapticImpulseCoroutine(XRNode.RightHand, (InputDeviceHapticData)data));
					return true;
				}
			}
		}

		return false;
	}

	//------------------------------------------------------------
	// END InputProvider IMPLEMENTATION
	//------------------------------------------------------------

	//------------------------------------------------------------
	// START PRIVATE METHODS
	//------------------------------------------------------------

	private System.Collections.IEnumerator SendHapticImpulseCoroutine(XRNode target, InputDeviceHapticData hapticData)
	{
		// Sends count pulses on channel 0, each at the given amplitude with a one-second duration,
		// waiting delay seconds after each one. For example, count 3 with delay 0.1 starts pulses
		// at about 0, 0.1 and 0.2 s. A count of zero or less sends nothing.
		UnityEngine.XR.InputDevice device = UnityEngine.XR.InputDevices.GetDeviceAtXRNode(target);

		for (int i = 0; i < hapticData.count; ++i)
		{
			device.SendHapticImpulse(0, hapticData.amplitude, 1);
			yield return new WaitForSeconds(hapticData.delay);
		}
	}

	//------------------------------------------------------------
	// END PRIVATE METHODS
	//------------------------------------------------------------
}
}
