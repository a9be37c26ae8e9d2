// The interaction enums: an Interactable's area shape and a transform's local axis.
namespace BELVONO.Interaction
{
	/// <summary>
	/// Box, Cylinder and Sphere test device points each frame; the collider shapes follow the
	/// physics messages.
	/// </summary>
	public enum AreaShape
	{
		Box,
		Cylinder,
		Sphere,
		ColliderTrigger,
		ColliderCollision
	}

	public enum Axis
	{
		X,
		Y,
		Z
	}
}
