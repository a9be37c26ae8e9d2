using BELVONO.Interaction;
using UnityEngine;

/// <summary>
/// Axis and range helpers of the knobs and sticks.
/// </summary>
public static class InteractionExtensions
{
	/// <summary>
	/// The transform's world direction of a local axis.
	/// </summary>
	public static Vector3 Axis(this Transform transform, Axis axis)
	{
		switch (axis)
		{
			case BELVONO.Interaction.Axis.X: return transform.right;
			case BELVONO.Interaction.Axis.Y: return transform.up;
			default: return transform.forward;
		}
	}

	/// <summary>
	/// The sign of the turn from this vector to the other about up, as Transform.Rotate counts
	/// it: 1, -1, or 0 when they are in line.
	/// </summary>
	public static float AngleDir(this Vector3 from, Vector3 to, Vector3 up)
	{
		float dir = Vector3.Dot(Vector3.Cross(from, to), up);
		return dir > 0f ? 1f : dir < 0f ? -1f : 0f;
	}

	/// <summary>
	/// The axis to turn about to tip this vector toward the other.
	/// </summary>
	public static Vector3 CalculatePerpedicularVector(this Vector3 vector, Vector3 other)
	{
		return Vector3.Cross(vector, other).normalized;
	}

	/// <summary>
	/// Maps linearly from one range to another, without clamping.
	/// </summary>
	public static float Map(this float value, float fromMin, float fromMax, float toMin, float toMax)
	{
		return toMin + (value - fromMin) * (toMax - toMin) / (fromMax - fromMin);
	}

	public static float Clamp(this float value, float min, float max)
	{
		return Mathf.Clamp(value, min, max);
	}

	/// <summary>
	/// Inclusive of both ends.
	/// </summary>
	public static bool InRange(this float value, float min, float max)
	{
		return value >= min && value <= max;
	}
}
