/*
 * Runs the player's input each frame. Update rebuilds the active input provider whenever the
 * providerType field has changed. It then lets that provider write poses and buttons into the
 * serialized head, hand and tracker components, and finally calls the PositionBodyParts hook for
 * subclasses. SetProviderType swaps providers: it cleans up the old one, re-initializes and hides
 * both hands and all trackers, and initializes the new provider last. SendData forwards outgoing
 * device data, such as haptics, to whichever provider is active.
 */
using UnityEngine;
using UnityEngine.XR;

namespace BELVONO.Input
{
/// <summary>
/// Wrapper handling dispatching input data, as well as invoking any input events
/// </summary>
[DefaultExecutionOrder(-500)]
public class InputReceiver : MonoBehaviour, IInitializable
{
	//------------------------------------------------------------
	// START FIELDS
	//------------------------------------------------------------
	// Serialized Fields:
	// Public Fields:
	// Private Fields:
	//------------------------------------------------------------

	//------------------------------------------------------------
	// START Serialized Fields
	//------------------------------------------------------------

	[Header("References")]
	[SerializeField]
	private Hmd hmd;
	[SerializeField]
	private Hand leftHand;
	[SerializeField]
	private Hand rightHand;
	[SerializeField]
	private Tracker[] trackers;

	//------------------------------------------------------------
	// END Serialized Fields
	//------------------------------------------------------------
	
	//------------------------------------------------------------
	// START Public Fields
	//------------------------------------------------------------

	public bool trackHeadPosition = true;
	/// <summary>
	/// The providers read these flags each frame; the VR provider skips writing head position, head
	/// rotation, hand poses or tracker poses when the matching flag is off.
	/// </summary>
	[Header("Configuration")]
	public bool trackHeadRotation = false;
	public bool trackHands = true;
	public bool trackTrackers = true;
	/// <summary>
	/// When set, the VR provider places hands and trackers in world space, shifted by the gap
	/// between the Hmd's actual position and the tracked head, instead of writing raw tracking
	/// values as local positions.
	/// </summary>
	public bool devicesRelativeToHmd = false;
	/// <summary>
	/// A change at runtime, for example in the Inspector, is picked up by the next Update, which
	/// compares this field with prevProviderType.
	/// </summary>
	public InputProviderType providerType;
	//------------------------------------------------------------
	// END Public Fields
	//------------------------------------------------------------

	//------------------------------------------------------------
	// START Private Fields
	//------------------------------------------------------------

	private InputProviderType prevProviderType;

	/// <summary>
	/// Null for the None type, which is why Update and SetProviderType reach it through the ?.
	/// operator.
	/// </summary>
	protected InputProvider inputProvider;
	
	//------------------------------------------------------------
	// END Private Fields
	//------------------------------------------------------------

	//------------------------------------------------------------
	// END FIELDS
	//------------------------------------------------------------

	//------------------------------------------------------------
	// START PROPERTIES
	//------------------------------------------------------------
	// Public Properties:
	//------------------------------------------------------------
	// START Public Properties
	//------------------------------------------------------------

	public Hmd Hmd { get { return hmd; } }
	public Hand LeftHand { get { return leftHand; } }
	public Hand RightHand { get { return rightHand; } }

	/// <summary>
	/// If we need a fallback Hand (like using a Ray), then this is it.
	/// </summary>
	public Hand AnyHand { get; protected set; }

	public Tracker[] Trackers { get { return trackers; } }

	/// <summary>
	/// These read the Hmd transform live, so they reflect the pose the provider wrote in the latest
	/// Update.
	/// </summary>
	public Vector3 HeadPosition { get { return Hmd.transform.position; } }
	public Vector3 LookDirection { get { return Hmd.transform.forward; } }
	public Vector3 FeetPosition { get { return Hmd.FeetPosition; } }

	//------------------------------------------------------------
	// END Public Properties
	//------------------------------------------------------------

	//------------------------------------------------------------
	// END PROPERTIES
	//------------------------------------------------------------

	//------------------------------------------------------------
	// START UNITY MEMBER FUNCTIONS
	//------------------------------------------------------------

	void Update()
	{
		// prevProviderType starts at the enum's default value, so the first Update sets up a
		// provider unless providerType equals that default.
		if (providerType != prevProviderType)
		{
			SetProviderType(providerType);
		}

		// Input is written before PositionBodyParts so subclasses position the body from this
		// frame's poses.
		inputProvider?.ProvideInput();

		PositionBodyParts();
	}


	//------------------------------------------------------------
	// END UNITY MEMBER FUNCTIONS
	//------------------------------------------------------------

	//------------------------------------------------------------
	// START VIRTUAL AND ABSTRACT METHODS
	//------------------------------------------------------------

	protected virtual void PositionBodyParts()
	{
	}

	//------------------------------------------------------------
	// END VIRTUAL AND ABSTRACT METHODS
	//------------------------------------------------------------

	//------------------------------------------------------------
	// START PUBLIC METHODS
	//------------------------------------------------------------

	public void SetProviderType(InputProviderType providerType)
	{
		// The old provider is cleaned up before being replaced; the VR provider, for instance,
		// re-enables Unity's positional tracking here.
		inputProvider?.Cleanup();

		if (providerType == InputProviderType.VirtualReality && !XRSettings.enabled)
		{
			Debug.Log("Falling back to Desktop mode because VR is disabled");
			providerType = InputProviderType.DesktopFree;
		}

		// Writing the fallback back into the field matters: otherwise providerType would stay
		// VirtualReality while prevProviderType becomes DesktopFree, and Update would call this
		// method again every frame.
		this.providerType = providerType;

		switch (providerType)
		{
			case InputProviderType.None:
				inputProvider = null;
				break;

			case InputProviderType.DesktopFree:
				inputProvider = new DesktopInputProvider();
				break;

			case InputProviderType.DesktopFPS:
				inputProvider = new DesktopAlternativeInputProvider();
				break;

			case InputProviderType.VirtualReality:
				inputProvider = new VRInputProvider();
				break;
		}

		// Both hands and all trackers are re-initialized and hidden on each switch; a provider
		// shows them again, as the VR provider does once a device reports a valid pose.
		LeftHand.Initialize(this, InputDeviceType.LeftHand);
		LeftHand.Hide();

		RightHand.Initialize(this, InputDeviceType.RightHand);
		RightHand.Hide();

		for (int i = 0; i < Trackers.Length; i++)
		{
			Tracker tracker = Trackers[i];

			// Device types are assigned by offsetting from Tracker1, so slot order in the trackers
			// array decides the type: index 2 gets Tracker1 + 2.
			tracker.Initialize(this, InputDeviceType.Tracker1 + i);
			tracker.Hide();
		}

		// The new provider is initialized after the devices, so it starts from their reset, hidden
		// state.
		inputProvider?.Initialize(this);

		// Recorded last so that Update sees the applied type, including a fallback, and stops
		// re-running this method.
		prevProviderType = providerType;
	}

	/// <summary>
	/// Returns the active provider's answer; the VR provider returns true only for haptic data
	/// aimed at a hand.
	/// </summary>
	public virtual bool SendData(InputDeviceType target, InputDeviceData data)
	{
		return inputProvider.SendData(target, data);
	}

	public virtual void Initialize()
	{
	}

	//------------------------------------------------------------
	// END PUBLIC METHODS
	//------------------------------------------------------------
}
}
