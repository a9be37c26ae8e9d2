using System.Collections.Generic;

/// <summary>
/// A saved room: its name, dimensions, wall and floor colours (RGB), walls and props.
/// </summary>
[System.Serializable]
public class BasicRoomSave
{
	[System.Serializable]
	public class WallSave
	{
		public SVector3 pointA;
		public SVector3 pointB;
		public float height;
	}

	public string name;
	public SVector3 dimensions;
	public SVector3 wallsColor;
	public SVector3 floorsColor;
	public List<WallSave> walls = new List<WallSave>();
	public List<PropSave> props = new List<PropSave>();
}
