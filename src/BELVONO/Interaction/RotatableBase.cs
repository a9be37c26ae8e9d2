using System;
using UnityEngine;

namespace BELVONO.Interaction
{
	/// <summary>
	/// A turned control: its angle, the angle mapped to -1..1 and a lock, with an event whenever
	/// the value changes.
	/// </summary>
	public abstract class RotatableBase : MonoBehaviour
	{
		public event Action<RotatableBase> onValueChanged;

		public float Angle { get; protected set; }
		public float NormalizedAngle { get; protected set; }
		public bool Locked { get; set; }

		protected void ValueChanged()
		{
			onValueChanged?.Invoke(this);
		}
	}
}
