namespace BELVONO.Interaction
{
	/// <summary>
	/// Shape of an Interactable's area: Box, Cylinder and Sphere test device points each frame; the
	/// collider shapes follow the physics messages.
	/// </summary>
	public enum AreaShape
	{
		Box,
		Cylinder,
		Sphere,
		ColliderTrigger,
		ColliderCollision
	}

	/// <summary>
	/// A transform's local axis.
	/// </summary>
	public enum Axis
	{
		X,
		Y,
		Z
	}
}
