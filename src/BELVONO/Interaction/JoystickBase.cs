using System;
using UnityEngine;

namespace BELVONO.Interaction
{
	/// <summary>
	/// A stick with an event each time an axis reading turns to 1, 0 or -1, and one with the
	/// readings while it is held and when it is let go.
	/// </summary>
	public abstract class JoystickBase : MonoBehaviour
	{
		public event Action onPositiveX, onZeroX, onNegativeX;
		public event Action onPositiveZ, onZeroZ, onNegativeZ;
		public event Action<Vector2> onReadingsChanged;

		protected void PositiveXDown() => onPositiveX?.Invoke();
		protected void ZeroXDown() => onZeroX?.Invoke();
		protected void NegativeXDown() => onNegativeX?.Invoke();
		protected void PositiveZDown() => onPositiveZ?.Invoke();
		protected void ZeroZDown() => onZeroZ?.Invoke();
		protected void NegativeZDown() => onNegativeZ?.Invoke();

		protected void ReadingsChanged(Vector2 readings) => onReadingsChanged?.Invoke(readings);
	}
}
