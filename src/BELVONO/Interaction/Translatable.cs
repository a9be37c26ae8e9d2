/*
 * Slides this object along a line through its parent's origin in the direction of translationAxis,
 * following a grabbing device and exposing the position as value in 0..1. The track ends are fixed
 * at grab time. The grab offset keeps the object from jumping to the device's projected spot.
 */
using BELVONO.Input;
using UnityEngine;

namespace BELVONO.Interaction
{
	[RequireComponent(typeof(Interactable))]
	public class Translatable : MonoBehaviour
	{
		[SerializeField] private float minDistance = -0.5f;
		[SerializeField] private float maxDistance = 0.5f;
		[SerializeField, Range(0f, 1f)] public float value = 0.5f;
		[SerializeField] private Vector3 translationAxis;

		private Interactable interactable;
		private InputDevice holdingNode;
		private float valueOffset;

		private Vector3 startPoint;
		private Vector3 endPoint;

		private Transform anchor;

		private void Start()
		{
			interactable = GetComponent<Interactable>();

			var rigid = GetComponent<Rigidbody>();
			if (rigid)
			{
				rigid.useGravity = false;
				rigid.isKinematic = true;
				rigid.constraints = RigidbodyConstraints.FreezeRotation;
			}

			interactable.onHoverPressDown += Grab;

			// The anchor is a sibling at the parent's origin, so the track stays put while this
			// object moves along it.
			anchor = new GameObject("Translatable Anchor").transform;
			anchor.SetParent(transform.parent);
			anchor.localPosition = Vector3.zero;
			anchor.localScale = Vector3.zero;
			anchor.localRotation = Quaternion.identity;
		}

		private void Grab(InputDevice node)
		{
			if (holdingNode == null)
			{
				holdingNode = node;

				// The track runs from minDistance to maxDistance along the axis. The defaults of
				// -0.5 and 0.5 with a unit axis give a 1-unit track centered on the anchor; a
				// longer axis scales it.
				startPoint = anchor.position + transform.TransformDirection(translationAxis) * minDistance;
				endPoint = anchor.position + transform.TransformDirection(translationAxis) * maxDistance;

				// Stores the offset between the current value and the device's projection, which
				// Update adds back. For example, value 0.5 with the device at 0.3 gives +0.2.
				valueOffset = value - CalculateValue(holdingNode.transform.position);
			}
		}

		private void Release(InputDevice node)
		{
			if (holdingNode == node)
			{
				holdingNode = null;
			}
		}

		private void Update()
		{
			if (holdingNode != null)
			{
				// Clamping keeps the object on the track when the device goes past an end.
				value = Mathf.Clamp01(CalculateValue(holdingNode.transform.position) + valueOffset);

				Debug.Log(value);

				transform.position = Vector3.Lerp(startPoint, endPoint, value);

				// The holder is released only through the Hand's primary button-up, so it is
				// expected to be a Hand.
				if ((holdingNode as Hand).primaryButtonUp)
				{
					Release(holdingNode);
				}
			}
		}	

		private float CalculateValue(Vector3 point)
		{
			var direction = endPoint - startPoint;
			var distance = direction.magnitude;

			direction.Normalize();

			// Projects the point onto the track as a fraction of its length: 0 at startPoint, 1 at
			// endPoint, and outside 0..1 beyond them.
			return Vector3.Dot(point - startPoint, direction) / distance;
		}
	}
}
