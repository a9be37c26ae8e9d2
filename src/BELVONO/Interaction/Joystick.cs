/*
 * Turns a held input device's position into a two-axis tilt of this stick about its pivot and
 * reports it both as normalized readings and as discrete -1/0/1 steps. The Interactable's
 * callbacks drive it. Press-down records the device and a grab offset, and each press frame
 * rebuilds the rotation from the device position. After release, Update slerps the stick back to
 * its default local rotation when snap-back is on. Every Update then quantizes the current angles
 * into rawReadings and compares them with the previous frame's values to make the per-direction
 * step calls.
 */
using BELVONO.Input;
using UnityEngine;
using UnityEngine.Events;

namespace BELVONO.Interaction
{
	[RequireComponent(typeof(Interactable))]
	public class Joystick : JoystickBase
	{
		public float AxisAngleX { get; private set; }
		public float AxisAngleZ { get; private set; }

		/// <summary>
		/// Signed tilt divided by maxTilt. ApplyRotation clamps the tilt to maxTilt, so a held
		/// stick reads within -1..1 on each axis; for example, 15° with a 30° max gives 0.5.
		/// </summary>
		public float NormalizedAxisAngleX 
			=> AxisAngleX / maxTilt;

		public float NormalizedAxisAngleZ
			=> AxisAngleZ / maxTilt;

		public Vector2 Readings 
			=> new Vector2(NormalizedAxisAngleX, NormalizedAxisAngleZ);

		public Vector2 RawReadings => rawReadings;

		[SerializeField] private Transform rootBase;
		[SerializeField] private float maxTilt;
		[SerializeField] private float joystickHeight;
		[SerializeField] private bool snapBackToDefault;
		[SerializeField] private float snapBackSpeed;
		[SerializeField, Space] private float zeroThreshold;
		[SerializeField] private float oneThreshold;

		private InputDevice holdingInput;
		private Interactable interactable;
		private Quaternion defaultRotation;

		private Vector3 toInput;
		private Vector3 toInputFlat;
		private Vector3 rotateAxis;
		private Vector3 offset;
		private Vector2 rawReadings;
		private Vector2 lastRawReadings;
		private Vector2 lastReadings;

		private float lastAxisAngleX;
		private float lastAxisAngleZ;
		private bool isBeingHold;

		private void Awake()
		{
			interactable = GetComponent<Interactable>();
			defaultRotation = transform.localRotation;
		}

		private void OnEnable()
		{
			interactable.onHoverPressDown += OnInputPress;
			interactable.onPressUp += OnInputRelease;

			interactable.onPress += OnInputStay;
		}

		private void OnDisable()
		{
			interactable.onHoverPressDown -= OnInputPress;
			interactable.onPressUp -= OnInputRelease;
			interactable.onPress -= OnInputStay;
		}

		private void Update()
		{
			// Snap-back runs only while released. The axis angles are recomputed here because
			// ApplyRotation, which normally sets them, only runs during a press.
			if (!isBeingHold && snapBackToDefault && transform.localRotation != defaultRotation)
			{
				transform.localRotation = Quaternion.Slerp(transform.localRotation, defaultRotation, snapBackSpeed * Time.deltaTime);
				AxisAngleX = Vector3.Angle(Vector3.ProjectOnPlane(transform.up, rootBase.forward), rootBase.up) * rootBase.up.AngleDir(transform.up, -rootBase.forward);
				AxisAngleZ = Vector3.Angle(Vector3.ProjectOnPlane(transform.up, rootBase.right), rootBase.up) * rootBase.up.AngleDir(transform.up, rootBase.right);
			}

			lastRawReadings = rawReadings;
			GetRawReadings();
			TriggerEvents();
		}

		private void GetRawReadings()
		{
			// Hysteresis: a normalized value at or beyond ±oneThreshold gives ±1, a value within
			// zeroThreshold of zero gives 0, and anything between keeps the previous raw value.
			// With thresholds 0.2 and 0.8, going from 0.9 to 0.5 stays at 1, and only a drop to
			// 0.1 returns it to 0.
			rawReadings.x = NormalizedAxisAngleX >= oneThreshold ? 1
			                : NormalizedAxisAngleX <= -oneThreshold ? -1
			                : Mathf.Abs(NormalizedAxisAngleX) <= zeroThreshold ? 0
			                : rawReadings.x;

			rawReadings.y = NormalizedAxisAngleZ >= oneThreshold ? 1
			                : NormalizedAxisAngleZ <= -oneThreshold ? -1
			                : Mathf.Abs(NormalizedAxisAngleZ) <= zeroThreshold ? 0
			                : rawReadings.y;
		}

		private void TriggerEvents()
		{
			// Edge detection against lastRawReadings, which Update captures just before
			// GetRawReadings, so each step fires once on the frame it is entered. The else chain
			// allows at most one call per axis per frame.
			if (GetPositiveXDown())
			{
				PositiveXDown();
			}
			else if (GetZeroXDown())
			{
				ZeroXDown();
			}
			else if (GetNegativeXDown())
			{
				NegativeXDown();
			}

			if (GetPositiveZDown())
			{
				PositiveZDown();
			}
			else if (GetZeroZDown())
			{
				ZeroZDown();
			}
			else if (GetNegativeZDown())
			{
				NegativeZDown();
			}
		}

		public bool GetPositiveXDown() => rawReadings.x == 1 && !(lastRawReadings.x == 1);

		public bool GetZeroXDown() => rawReadings.x == 0 && !(lastRawReadings.x == 0);

		public bool GetNegativeXDown() => rawReadings.x == -1 && !(lastRawReadings.x == -1);

		public bool GetPositiveZDown() => rawReadings.y == 1 && !(lastRawReadings.y == 1);

		public bool GetZeroZDown() => rawReadings.y == 0 && !(lastRawReadings.y == 0);

		public bool GetNegativeZDown() => rawReadings.y == -1 && !(lastRawReadings.y == -1);

		private void OnInputPress(InputDevice input)
		{
			holdingInput = input;
			UpdateToInput();

			// A ray along the stick's current up axis is intersected with the plane through the
			// device, taken perpendicular to rootBase.up. Storing hitPoint minus the device
			// position makes later toInput equal hitPoint minus the pivot at grab time, so the
			// stick does not jump when grabbed. If the ray is parallel to the plane, offset keeps
			// its earlier value.
			var ray = new Ray(transform.position, transform.up);
			var plane = new Plane(rootBase.up, holdingInput.transform.position);

			if (plane.Raycast(ray, out var distance))
			{
				var hitPoint = ray.GetPoint(distance);
				offset = hitPoint - holdingInput.transform.position;
			}

			isBeingHold = true;
		}

		private void OnInputStay(InputDevice input)
		{
			// Guards against press callbacks that arrive without a prior press-down on this stick.
			if (holdingInput == null)
			{
				return;
			}

			UpdateToInput();
			ApplyRotation();

			ReadingsChanged(Readings);
		}

		private void OnInputRelease(InputDevice input)
		{
			holdingInput = null;
			isBeingHold = false;

			ReadingsChanged(Readings);
		}

		private void UpdateToInput()
		{
			// Vector from the pivot to the device with the grab offset applied. toInputFlat is its
			// part in rootBase's plane and sets the tilt direction; when that part is zero,
			// rootBase.right is used as the axis.
			toInput = holdingInput.transform.position - (transform.position - offset);
			toInputFlat = Vector3.ProjectOnPlane(toInput, rootBase.up);
			rotateAxis = toInputFlat == Vector3.zero ? rootBase.right : rootBase.up.CalculatePerpedicularVector(toInputFlat.normalized);
		}

		private void ApplyRotation()
		{
			// 90° minus the elevation of toInput above the base plane, which is its angle from
			// vertical. A device 0.1 out and 0.1 up gives atan(1) = 45°, so 45° of tilt, which is
			// then clamped to 0..maxTilt. With toInputFlat zero, the division yields infinity,
			// atan gives 90° and the tilt is 0.
			var tiltAngle = 90f - Mathf.Rad2Deg * (Mathf.Atan(Vector3.ProjectOnPlane(toInput, toInputFlat).magnitude / toInputFlat.magnitude));
			tiltAngle = tiltAngle.Clamp(0f, maxTilt);

			// The rotation is rebuilt from identity each frame rather than accumulated, so the
			// result depends only on the current device position.
			transform.localRotation = Quaternion.identity;
			transform.Rotate(rotateAxis, tiltAngle);

			lastAxisAngleX = AxisAngleX;
			lastAxisAngleZ = AxisAngleZ;

			// Each axis angle is the stick's up vector projected onto the plane normal to a
			// rootBase axis, measured from rootBase.up and multiplied by the AngleDir factor.
			AxisAngleX = Vector3.Angle(Vector3.ProjectOnPlane(transform.up, rootBase.forward), rootBase.up) * rootBase.up.AngleDir(transform.up, -rootBase.forward);
			AxisAngleZ = Vector3.Angle(Vector3.ProjectOnPlane(transform.up, rootBase.right), rootBase.up) * rootBase.up.AngleDir(transform.up, rootBase.right);
		}
	}
}
