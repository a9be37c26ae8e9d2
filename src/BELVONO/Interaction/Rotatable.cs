/*
 * Rotates this object about one of its own axes by following the angle that an input device sweeps
 * around it while pressed. Press-down stores the starting direction. Each press frame turns the
 * device's change in direction around the axis into a weighted angle step. The step is applied
 * only if it keeps Angle within minAngle..maxAngle, and ValueChanged fires only when Angle
 * actually moves.
 */
using BELVONO.Input;
using UnityEngine;

namespace BELVONO.Interaction
{
	[RequireComponent(typeof(Interactable))]
	public class Rotatable : RotatableBase
	{
		[SerializeField] private Axis normalAxis;
		[SerializeField] private float minRadius = 0.05f;
		[SerializeField] private float maxRadius = 0.35f;
		[SerializeField] private float minAngle;
		[SerializeField] private float maxAngle;

		private float angleDelta;
		private float distanceFromCenter;
		private Vector3 directionToInput;
		private InputDevice holdingInput;
		private Interactable interactable;
		private Vector3 lastDirectionToInput;

		private void Awake()
		{
			interactable = GetComponent<Interactable>();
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
			interactable.onPressUp        -= OnInputRelease;
			interactable.onPress          -= OnInputStay;
		}

		protected virtual void OnInputPress(InputDevice input)
		{
			holdingInput           = input;
			UpdateDirectionToInput();
			// Seeding the last direction here makes the first hold frame's delta start from the
			// grab point rather than from an earlier grab.
			lastDirectionToInput = directionToInput;
		}

		private void OnInputRelease(InputDevice input)
		{
			holdingInput = null;
		}

		private void OnInputStay(InputDevice input)
		{
			if (holdingInput == null)
			{
				return;
			}

			// Angle is sampled before and after the hold steps, so ValueChanged is skipped when
			// Locked or a limit blocked the step.
			float angle = Angle;
			OnInputHold(input);
			LateOnInputHold(input);

			if (Angle != angle)
			{
				ValueChanged();
			}
		}

		protected virtual void OnInputHold(InputDevice input)
		{
			if (!Locked)
			{
				UpdateDirectionToInput();
			}

			if (!Locked)
			{
				UpdateAngleDelta();
			}

			if (!Locked)
			{
				ApplyRotation();
			}
		}

		protected virtual void LateOnInputHold(InputDevice input)
		{
			lastDirectionToInput = directionToInput;
		}

		protected virtual void UpdateDirectionToInput()
		{
			// The device offset is flattened onto the rotation plane. Its length is kept for the
			// radius weighting and its direction for the angle.
			var directionToInput = Vector3.ProjectOnPlane(holdingInput.transform.position - transform.position, transform.Axis(normalAxis));
			distanceFromCenter   = directionToInput.magnitude;
			this.directionToInput    = directionToInput.normalized;
		}

		protected virtual void UpdateAngleDelta()
		{
			angleDelta = Vector3.Angle(lastDirectionToInput, directionToInput) * lastDirectionToInput.AngleDir(directionToInput, transform.Axis(normalAxis));
			// The signed delta is scaled by two factors clamped to 0..1. One is built from the
			// distance over 0..minRadius and the other over maxRadius..maxRadius+minRadius, which
			// is 0.35..0.40 with the defaults. The response therefore depends on how far the
			// device is from the axis.
			angleDelta = distanceFromCenter.Map(0, minRadius, 0, 1).Clamp(0f, 1f) * angleDelta;
			angleDelta = distanceFromCenter.Map(maxRadius, maxRadius + minRadius, 1, 0).Clamp(0f, 1f) * angleDelta;
		}

		protected virtual void ApplyRotation()
		{
			// A step that would leave the range is dropped whole rather than clipped, so Angle can
			// stop short of a limit by up to one step.
			if ((Angle + angleDelta).InRange(minAngle, maxAngle))
			{
				transform.Rotate(transform.Axis(normalAxis), angleDelta);
				Angle += angleDelta;
				NormalizedAngle = Angle.Map(minAngle, maxAngle, -1, 1);
			}
		}
	}
}
