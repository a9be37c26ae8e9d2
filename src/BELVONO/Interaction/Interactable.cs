/*
 * VelocityEstimator averages a transform's linear and angular velocity over recent physics steps
 * between Begin and Finish. Interactable tracks which input devices are inside its area, found
 * each frame by testing points against a box, cylinder or sphere, or through collision or trigger
 * callbacks. It reports hover start, stay and end. For hovering hands it raises press-down, press
 * and press-up, and it remembers each press in PressedNodes so release and click are still
 * reported after the hand has left. Most notifications go out both as C# events and as UniRx
 * streams.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using UniRx;
using BELVONO.Input;

namespace BELVONO.Interaction
{
public class VelocityEstimator : MonoBehaviour
{
	[SerializeField]
	private int velocityFrames = 5;
	[SerializeField]
	private int angularVelocityFrames = 11;

	private Vector3[] velocitySamples;
	private Vector3[] angularVelocitySamples;
	private Vector3 previousPosition;
	private Quaternion previousRotation;
	/// <summary>
	/// -1 means idle: FixedUpdate records nothing until Begin sets it to 0, and Finish sets it
	/// back.
	/// </summary>
	private int sampleCount = -1;

	public Vector3 linearVelocity { get; private set; }
	public Vector3 angularVelocity { get; private set; }

	/// <summary>
	/// Must run before Finish, which reads the buffers created here; the previous pose is seeded so
	/// the first sample measures one step of motion.
	/// </summary>
	public void Begin()
	{
		velocitySamples = new Vector3[velocityFrames];
		angularVelocitySamples = new Vector3[angularVelocityFrames];

		previousPosition = transform.position;
		previousRotation = transform.rotation;

		sampleCount = 0;
	}

	public void Finish()
	{
		linearVelocity = Vector3.zero;
		// Buffers are ring buffers, so only the last N samples are averaged. With 5 frames and 8
		// samples, the last 5 are used. Without a sample the velocities stay zero.
		int frameCount = Mathf.Min(sampleCount, velocitySamples.Length);
		for (int i = 0; i < frameCount; ++i)
		{
			linearVelocity += velocitySamples[i];
		}
		linearVelocity /= Mathf.Max(frameCount, 1);

		angularVelocity = Vector3.zero;
		int angularFrameCount = Mathf.Min(sampleCount, angularVelocitySamples.Length);
		for (int i = 0; i < angularFrameCount; ++i)
		{
			angularVelocity += angularVelocitySamples[i];
		}
		angularVelocity /= Mathf.Max(angularFrameCount, 1);

		sampleCount = -1;
	}

	void FixedUpdate()
	{
		if (sampleCount == -1)
		{
			return;
		}

		// The index wraps around the buffer, so with 5 slots the 8th sample (sampleCount 7)
		// overwrites slot 2. Inside FixedUpdate, Unity's Time.deltaTime returns the fixed step
		// length.
		velocitySamples[sampleCount % velocitySamples.Length] = (transform.position - previousPosition) / Time.deltaTime;
		angularVelocitySamples[sampleCount % angularVelocitySamples.Length] = QuaternionToAngular(previousRotation, transform.rotation) / Time.deltaTime;

		previousPosition = transform.position;
		previousRotation = transform.rotation;
		++sampleCount;
	}

	/// <summary>
	/// Returns the rotation from 'from' to 'to' as axis times angle in radians, which becomes
	/// angular velocity once divided by the step time.
	/// </summary>
	private Vector3 QuaternionToAngular(Quaternion from, Quaternion to)
	{
		// to * Inverse(from) is the rotation that carries 'from' onto 'to', expressed in world
		// space.
		Quaternion dRot = to * Quaternion.Inverse(from);

		// The clamp keeps Acos defined when rounding pushes w slightly past ±1.
		float angle = 2.0f * Mathf.Acos(Mathf.Clamp(dRot.w, -1, 1));
		// Angles past π are taken the short way: a raw 300° becomes -60° about the same axis,
		// which equals 60° about the opposite one.
		if (angle > Mathf.PI)
		{
			angle -= 2.0f * Mathf.PI;
		}
		Vector3 av = new Vector3(dRot.x, dRot.y, dRot.z);
		// A zero vector part means no rotation, and it is returned as zero rather than normalized.
		if (av.sqrMagnitude > 0.0f)
			av = angle * av.normalized;

		return av;
	}
}

public class Interactable : MonoBehaviour
{
	public delegate void InteractableDelegate(InputDevice node);

	public event InteractableDelegate onHoverStart;
	public event InteractableDelegate onHoverEnd;

	public event InteractableDelegate onHover;
	public event InteractableDelegate onHoverPressDown;
	public event InteractableDelegate onHoverPressUp;
	public event InteractableDelegate onHoverPress;
	public event InteractableDelegate onHoverClick;

	public event InteractableDelegate onPressUp;
	public event InteractableDelegate onPress;

	/// <summary>
	/// The subjects are exposed only through AsObservable, so subscribers cannot push values into
	/// them; onHoverPress, onPressUp and onPress have no matching stream.
	/// </summary>
	private Subject<InputDevice> hoverStartSubject = new Subject<InputDevice>();
	private Subject<InputDevice> hoverEndSubject = new Subject<InputDevice>();
	private Subject<InputDevice> hoverStaySubject = new Subject<InputDevice>();
	private Subject<InputDevice> hoverPressDownSubject = new Subject<InputDevice>();
	private Subject<InputDevice> hoverPressUpSubject = new Subject<InputDevice>();
	private Subject<InputDevice> hoverClickSubject = new Subject<InputDevice>();

	public IObservable<InputDevice> HoverStartStream { get { return hoverStartSubject.AsObservable(); } }
	public IObservable<InputDevice> HoverEndStream { get { return hoverEndSubject.AsObservable(); } }
	public IObservable<InputDevice> HoverStayStream { get { return hoverStaySubject.AsObservable(); } }
	public IObservable<InputDevice> HoverPressDownStream { get { return hoverPressDownSubject.AsObservable(); } }
	public IObservable<InputDevice> HoverPressUpStream { get { return hoverPressUpSubject.AsObservable(); } }
	public IObservable<InputDevice> HoverClickStream { get { return hoverClickSubject.AsObservable(); } }

	[SerializeField]
	private AreaShape areaShape;
	[SerializeField]
	private Vector3 areaOffset = Vector3.zero;
	[SerializeField]
	private Vector3 areaSize = Vector3.one;
	[SerializeField]
	private float areaRadius = 1.0f;
	[SerializeField]
	private float areaHeight = 1.0f;

	[SerializeField]
	private float clickTimeThreshold = 0.4f;

	public AreaShape AreaShape { get { return areaShape; } }
	/// <summary>
	/// The offset is added in world space; neither Center nor PointInArea rotates or scales it with
	/// the transform.
	/// </summary>
	public Vector3 Center { get { return transform.position + areaOffset; } }

	/// <summary>
	/// HandleNode adds and removes members, firing hover start and end on each transition.
	/// </summary>
	private HashSet<InputDevice> hoveringNodes = new HashSet<InputDevice>();
	public HashSet<InputDevice> HoveringNodes { get { return hoveringNodes; } set { hoveringNodes = value; } }

	public struct PressedNode
	{
		public float PressTime { get; private set; }
		public Hand Hand { get; private set; }

		public PressedNode(Hand hand, float pressTime)
		{
			PressTime = pressTime;
			Hand = hand;
		}
	}
	/// <summary>
	/// Hands whose press began while hovering, each with its press time; entries are kept after the
	/// hand leaves so that release and click still fire.
	/// </summary>
	private List<PressedNode> pressedNodes = new List<PressedNode>();
	public List<PressedNode> PressedNodes { get { return pressedNodes; } set { pressedNodes = value; } }

	private void Update()
	{
		// Shape-based areas are polled here each frame, while collider shapes rely on the physics
		// callbacks below.
		if (areaShape != AreaShape.ColliderCollision && areaShape != AreaShape.ColliderTrigger)
		{
			Player player = Player.Instance;
			if (player)
			{
				if (player.LeftHand)
				{
					// Hands are tested at their tip, while the head and trackers are tested at
					// their transform position.
					HandleNode(player.LeftHand, PointInArea(player.LeftHand.tip.position));
				}
				if (player.RightHand)
				{
					HandleNode(player.RightHand, PointInArea(player.RightHand.tip.position));
				}
				if (player.Hmd)
				{
					HandleNode(player.Hmd, PointInArea(player.Hmd.transform.position));
				}
				foreach(Tracker tracker in player.Trackers)
				{
					HandleNode(tracker, PointInArea(tracker.transform.position));
				}
			}
		}

		foreach (InputDevice node in HoveringNodes)
		{
			// Devices without a Hand component on their GameObject can hover but raise no press
			// events.
			Hand hand = node.gameObject.GetComponent<Hand>();

			// The else-if chain reports at most one of down, held or up per hand per frame, and
			// press-down takes priority.
			if (hand && hand.primaryButtonDown)
			{
				hand.SendHapticImpulse(1.0f);

				// The press time is stored so the loop below can measure how long the press
				// lasted.
				PressedNodes.Add(new PressedNode(hand, Time.time));

				onHoverPressDown?.Invoke(hand);
				hoverPressDownSubject.OnNext(hand);
			}
			else if (hand && hand.primaryButton)
			{
				onHoverPress?.Invoke(hand);
			}
			else if (hand && hand.primaryButtonUp)
			{
				onHoverPressUp?.Invoke(hand);
				hoverPressUpSubject.OnNext(hand);
			}
		}

		// Send HoverClick for non hovering nodes that were pressed earlier
		for (int i = PressedNodes.Count - 1; i >= 0; --i)
		{
			// Walking backwards lets RemoveAt drop entries without skipping the next one.
			Hand hand = PressedNodes[i].Hand;

			if (hand && hand.primaryButtonUp)
			{
				// Fires on release whether or not the hand still hovers, so a hovering hand may
				// also have received onHoverPressUp above.
				onPressUp?.Invoke(hand);

				// A click needs a release within clickTimeThreshold of the press. Pressed at 1.0 s
				// and released at 1.3 s gives 0.3 ≤ 0.4, which is a click. Released at 1.5 s gives
				// only press-up.
				if ((Time.time - PressedNodes[i].PressTime) <= clickTimeThreshold)
				{
					onHoverClick?.Invoke(hand);
					hoverClickSubject.OnNext(hand);
				}

				PressedNodes.RemoveAt(i);
			}
			else if (hand && hand.primaryButton)
			{
				onPress?.Invoke(hand);
			}
		}
	}

	private void HandleNode(InputDevice node, bool nodeInArea)
	{
		// Skips colliders with no InputDevice in their parents, where GetComponentInParent returns
		// null, and also skips destroyed devices.
		if (!node)
		{
			return;
		}

		bool nodeHovering = nodeInArea;
		bool wasHoveringBefore = HoveringNodes.Contains(node);
		// Start and end fire only on transitions, so repeated calls with the same result leave the
		// set unchanged.
		if (nodeHovering && !wasHoveringBefore)
		{
			HoveringNodes.Add(node);
			onHoverStart?.Invoke(node);
			hoverStartSubject.OnNext(node);
		}
		else if (!nodeHovering && wasHoveringBefore)
		{
			HoveringNodes.Remove(node);
			onHoverEnd?.Invoke(node);
			hoverEndSubject.OnNext(node);

			Hand hand = node.gameObject.GetComponent<Hand>();

			// When a hand leaves while pressing, press-up is also raised so listeners do not see a
			// press that never ends.
			if (hand && hand._primaryButton)
			{
				onHoverPressUp?.Invoke(hand);
				hoverPressUpSubject.OnNext(hand);
			}
		}

		// onHover and the stay stream fire on every call while the device is inside, which for
		// collider shapes means on each stay callback.
		if (nodeHovering)
		{
			onHover?.Invoke(node);
			hoverStaySubject.OnNext(node);
		}
	}

	private void OnCollisionEnter(Collision collision)
	{
		// Only the callbacks that match the configured collider shape react; the others do
		// nothing.
		if (areaShape == AreaShape.ColliderCollision)
		{
			// The device is searched up the parent chain, so colliders on child objects of a hand
			// or tracker count as that device.
			InputDevice node = collision.collider.GetComponentInParent<InputDevice>();

			HandleNode(node, true);
		}
	}
	private void OnCollisionStay(Collision collision)
	{
		if (areaShape == AreaShape.ColliderCollision)
		{
			InputDevice node = collision.collider.GetComponentInParent<InputDevice>();

			HandleNode(node, true);
		}
	}
	private void OnCollisionExit(Collision collision)
	{
		if (areaShape == AreaShape.ColliderCollision)
		{
			InputDevice node = collision.collider.GetComponentInParent<InputDevice>();

			HandleNode(node, false);
		}
	}
	private void OnTriggerEnter(Collider collider)
	{
		if (areaShape == AreaShape.ColliderTrigger)
		{
			InputDevice node = collider.GetComponentInParent<InputDevice>();

			HandleNode(node, true);
		}
	}
	private void OnTriggerStay(Collider collider)
	{
		if (areaShape == AreaShape.ColliderTrigger)
		{
			InputDevice node = collider.GetComponentInParent<InputDevice>();

			HandleNode(node, true);
		}
	}
	private void OnTriggerExit(Collider collider)
	{
		if (areaShape == AreaShape.ColliderTrigger)
		{
			InputDevice node = collider.GetComponentInParent<InputDevice>();

			HandleNode(node, false);
		}
	}

	private bool PointInArea(Vector3 point)
	{
		switch (areaShape)
		{
			// Axis-aligned in world space: each coordinate must lie strictly within half the size,
			// so size (2, 2, 2) puts x = 0.9 inside and x = 1.0 outside. The transform's rotation
			// and scale are ignored.
			case AreaShape.Box:
			{
				return Mathf.Abs(transform.position.x + areaOffset.x - point.x) < areaSize.x / 2.0f &&
					   Mathf.Abs(transform.position.y + areaOffset.y - point.y) < areaSize.y / 2.0f &&
					   Mathf.Abs(transform.position.z + areaOffset.z - point.z) < areaSize.z / 2.0f;
			}

			case AreaShape.Cylinder:
			{
				// The height is measured along world z, and the radius test converts both points
				// to Vector2, dropping z, so the cylinder's axis runs along world z.
				return Mathf.Abs(transform.position.z + areaOffset.z - point.z) < areaHeight / 2.0f &&
					   Vector2.Distance(transform.position + areaOffset, point) < areaRadius;
			}

			case AreaShape.Sphere:
			{
				return Vector3.Distance(transform.position + areaOffset, point) < areaRadius;
			}
		}

		// Collider shapes reach here, but Update calls this method only for the other shapes.
		return false;
	}
}
}
