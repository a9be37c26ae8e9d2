/*
 * Lets one or more input devices pick up a physics object by joining it with FixedJoints to one
 * anchor rigidbody per device; each anchor is driven toward its device every physics step. The
 * first connection turns off gravity and starts velocity estimation. Removing the last connection
 * restores gravity and throws the object with the estimated velocity. Update releases a device on
 * its primary button-up and otherwise raises onHold, which also drops devices that stray too far
 * while the body is constrained. While enabled, the C# events are mirrored into UniRx subjects
 * exposed as observables.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BELVONO.Input;
using UniRx;
using UnityEngine;

namespace BELVONO.Interaction
{
	[RequireComponent(typeof(Rigidbody))]
	[RequireComponent(typeof(VelocityEstimator))]
	[RequireComponent(typeof(Interactable))]
	public class Pickable : MonoBehaviour
	{
		public delegate void PickableDelegate(InputDevice node);

		public event PickableDelegate onPicked;
		public event PickableDelegate onDropped;
		public event PickableDelegate onHold;

		public IObservable<InputDevice> PickedStream => pickedSubject.AsObservable();
		public IObservable<InputDevice> DroppedStream => droppedSubject.AsObservable();
		public IObservable<InputDevice> HoldStream => holdSubject.AsObservable();

		public bool snapToLocalPoint;

		public float releaseVelocityMultiplier = 1.1f;
		public Vector3 pointPosition = new Vector3(0,0,0);
		public Vector3 pointRotation = new Vector3(0,0,0);

		private Subject<InputDevice> pickedSubject = new Subject<InputDevice>();
		private Subject<InputDevice> droppedSubject = new Subject<InputDevice>();
		private Subject<InputDevice> holdSubject = new Subject<InputDevice>();

		private new Rigidbody rigidbody;
		private Collider[] colliders;
		private Interactable interactable;
		private VelocityEstimator velocityEstimator;

		/// <summary>
		/// Holds one anchor body per holding device. Its count decides when the pick and drop
		/// transitions happen.
		/// </summary>
		private Dictionary<InputDevice, Rigidbody> holdingNodes = new Dictionary<InputDevice, Rigidbody>();

		private Vector3 spawnPoint;
		private bool isConstrained;

		public Dictionary<InputDevice, Rigidbody> HoldingNodes => holdingNodes;

		private void OnEnable()
		{
			onPicked  += pickedSubject.OnNext;
			onDropped += droppedSubject.OnNext;
			onHold    += holdSubject.OnNext;

			onHold += RemoveConnectionWhenNodeOutOfRange;

			interactable.onHoverPressDown += CreateConnection;
		}

		private void OnDisable()
		{
			onPicked  -= pickedSubject.OnNext;
			onDropped -= droppedSubject.OnNext;
			onHold    -= holdSubject.OnNext;

			onHold -= RemoveConnectionWhenNodeOutOfRange;

			interactable.onHoverPressDown -= CreateConnection;
		}

		private void CreateConnection(InputDevice node)
		{
			// A device that is already holding is ignored, so repeated press-downs never add a
			// second joint.
			if (!holdingNodes.ContainsKey(node))
			{
				if (holdingNodes.Count == 0)
				{
					rigidbody.useGravity = false;
					velocityEstimator.Begin();

					onPicked?.Invoke(node);
				}

				var anchor = new GameObject("Anchor (" + node.name + ")");
				// With snapToLocalPoint, the anchor sits at the configured local point on the
				// object, so driving it to the device pulls that point into the hand. Otherwise it
				// starts at the device pose and the object keeps its current offset from the
				// device.
				if (snapToLocalPoint)
				{
					anchor.transform.position = transform.TransformPoint(pointPosition);
					anchor.transform.rotation = transform.rotation * Quaternion.Euler(pointRotation);
				}
				else
				{
					anchor.transform.position = node.transform.position;
					anchor.transform.rotation = node.transform.rotation;
				}

				var anchorRigidbody = anchor.AddComponent<Rigidbody>();
				anchorRigidbody.useGravity = false;
				anchorRigidbody.detectCollisions = false;
				anchorRigidbody.mass = 70f;
				anchorRigidbody.interpolation = RigidbodyInterpolation.None;

				// The joint binds this object to the anchor, so the object follows the anchor that
				// FixedUpdate drives.
				var joint = anchor.AddComponent<FixedJoint>();
				joint.connectedBody = rigidbody;

				holdingNodes.Add(node, anchorRigidbody);
			}
		}

		private void RemoveConnection(InputDevice node)
		{
			if (holdingNodes.TryGetValue(node, out var anchor))
			{
				Destroy(anchor.gameObject);
				holdingNodes.Remove(node);

				// Only the last release throws the object. For example, an estimated 2 m/s with
				// the default multiplier of 1.1 leaves at 2.2 m/s. Angular velocity is passed
				// through unscaled.
				if (holdingNodes.Count == 0)
				{
					rigidbody.useGravity = true;
					velocityEstimator.Finish();

					rigidbody.velocity = velocityEstimator.linearVelocity * releaseVelocityMultiplier;
					rigidbody.angularVelocity = velocityEstimator.angularVelocity;

					onDropped?.Invoke(node);
				}
			}
		}

		private void RemoveConnectionWhenNodeOutOfRange(InputDevice node)
		{
			// Applies only after Constrain and before ClearConstrains. The 0.3 limit is in world
			// units, measured to the nearest collider bounds.
			if (isConstrained && GetClosestDistanceToNode(node) > 0.3f)
			{
				RemoveConnection(node);
			}
		}

		public void ForceDrop()
		{
			// Iterates over a copy because RemoveConnection removes entries from holdingNodes.
			holdingNodes.ToList().ForEach(delegate(KeyValuePair<InputDevice, Rigidbody> pair)
			                              {
				                              RemoveConnection(pair.Key);
			                              });
		}

		public float GetClosestDistanceToNode(InputDevice node)
		{
			// Uses axis-aligned bounds, so a device inside any collider's bounding box gives 0.
			// Min throws on an empty sequence, so this needs at least one collider on this
			// GameObject.
			return colliders.ToList().Select(collider =>
			                                 {
				                                 var closestPoint = collider.ClosestPointOnBounds(node.transform.position);
				                                 return Vector3.Distance(node.transform.position, closestPoint);
			                                 }).Min();
		}

		public float GetClosestDistanceToAnyNode()
		{
			// For each held device, takes its smallest distance to any collider's bounds. The
			// overall minimum is returned, or positive infinity when nothing is held.
			var array = holdingNodes.ToList().Select(pair =>
			                                         {
				                                         return colliders.ToList().Select(collider =>
				                                                                          {
					                                                                          var closestPoint =
						                                                                          collider.ClosestPointOnBounds(pair.Key.transform.position);
					                                                                          return Vector3.Distance(pair.Key.transform.position,
					                                                                                                  closestPoint);
				                                                                          }).Min();
			                                         })
			                        .ToArray();

			if (array.Length == 0)
			{
				return float.PositiveInfinity;
			}

			return array.Min();
		}

		public void ClearConstrains()
		{
			rigidbody.constraints = RigidbodyConstraints.None;
			isConstrained = false;
		}

		public void Constrain(RigidbodyConstraints constraints)
		{
			rigidbody.constraints = constraints;
			isConstrained = true;
		}

		private void Awake()
		{
			rigidbody = GetComponent<Rigidbody>();
			colliders = GetComponents<Collider>();

			interactable = GetComponent<Interactable>();
			velocityEstimator = GetComponent<VelocityEstimator>();

			// The spawn point is captured once here and used by ResetPosition.
			spawnPoint = rigidbody.position;
		}

		private void Update()
		{
			// Keys are copied so RemoveConnection can change the dictionary during the loop. Each
			// key is cast to Hand, so holding devices are expected to be Hands.
			var nodes = holdingNodes.Keys.ToList();

			foreach (var node in nodes)
			{
				var hand = node as Hand;
				if (hand.primaryButtonUp)
				{
					RemoveConnection(hand);
				}
				else
				{
					onHold?.Invoke(node);
				}
			}
		}

		private void FixedUpdate()
		{
			foreach (var pair in holdingNodes)
			{
				var node     = pair.Key;
				var anchor   = pair.Value;
				// Sets the velocity that closes the gap to the device in one step: 0.02 m apart
				// with a 0.02 s step gives 1 m/s. Inside FixedUpdate, Time.deltaTime reads the
				// fixed step.
				var velocity = (node.transform.position - anchor.transform.position) / Time.deltaTime;

				anchor.velocity = velocity;
				anchor.MoveRotation(node.transform.rotation);
				anchor.ResetInertiaTensor();
			}

			rigidbody.ResetInertiaTensor();
		}

		public void ResetPosition()
		{
			rigidbody.velocity = Vector3.zero;
			// Velocity is zeroed before teleporting; angular velocity and rotation are left as
			// they are.
			rigidbody.position = spawnPoint;
		}
	}
}
