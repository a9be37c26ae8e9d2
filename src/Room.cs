using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// The edited room: its floor (top at y = 0) and walls, name and dimensions (x width, y height,
/// z depth); a room spans [origin.x, origin.x + width] x [origin.z, origin.z + depth]. Rooms are
/// saved one file each in the persistent "Rooms" folder.
/// </summary>
public class Room : Singleton<Room>
{
	const string saveDirectory = "Rooms";
	const string saveExtension = ".room";

	public Vector3 dimensions;
	public string roomName;

	/// <summary>
	/// Builds the floor, the four outer walls and the floor grid.
	/// </summary>
	public void CreateRoom(Vector3 origin, Vector3 size, string name)
	{
		roomName = name;
		CreateFloor(origin, size);

		Vector3 width = Vector3.right * size.x, depth = Vector3.forward * size.z;
		Wall.CreateWall(origin, origin + width, size.y);
		Wall.CreateWall(origin + width, origin + width + depth, size.y);
		Wall.CreateWall(origin + width + depth, origin + depth, size.y);
		Wall.CreateWall(origin + depth, origin, size.y);

		FloorVisualizer.instance.GenerateGrid(size.x, size.z);
	}

	void CreateFloor(Vector3 origin, Vector3 size)
	{
		dimensions = size;

		var floor = GameObject.CreatePrimitive(PrimitiveType.Cube);
		floor.name = "Floor";
		floor.GetComponent<Renderer>().sharedMaterial = Materials.Floors;
		floor.transform.SetParent(transform, false);
		floor.transform.localPosition = origin + new Vector3(size.x / 2f, -0.05f, size.z / 2f);
		floor.transform.localScale = new Vector3(size.x, 0.1f, size.z);
	}

	/// <summary>
	/// Destroys the floor, the walls and the spawned props; the room's name goes with them.
	/// </summary>
	public void DestroyRoom()
	{
		Utils.DestroyAllChildren(transform, true);

		foreach (var prop in Props.instance.spawnedProps.ToList())
		{
			Props.DestroyProp(prop);
		}

		dimensions = Vector3.zero;
		roomName = null;
	}

	/// <summary>
	/// Writes the room to its file, named after the room; saving again under the same name
	/// overwrites it.
	/// </summary>
	public void SaveRoom()
	{
		var save = new BasicRoomSave()
		{
			name = roomName,
			dimensions = dimensions,
			wallsColor = ToVector(Materials.Walls.color),
			floorsColor = ToVector(Materials.Floors.color),
		};

		foreach (var wall in GetComponentsInChildren<Wall>())
		{
			save.walls.Add(new BasicRoomSave.WallSave() { pointA = wall.pointA, pointB = wall.pointB, height = wall.height });
		}

		foreach (var prop in Props.instance.spawnedProps)
		{
			save.props.Add(prop.GetPropSave());
		}

		string fileName = roomName;
		foreach (char c in Path.GetInvalidFileNameChars()) fileName = fileName.Replace(c, '_');

		Utils.Serialize(save, Utils.GetOrCreatePersistentDirectory(saveDirectory, fileName + saveExtension));
	}

	public List<BasicRoomSave> ListRooms()
	{
		return Directory.GetFiles(Utils.GetOrCreatePersistentDirectory(saveDirectory), "*" + saveExtension)
			.OrderBy(path => path)
			.Select(path => Utils.Deserialize<BasicRoomSave>(path))
			.ToList();
	}

	/// <summary>
	/// Replaces the current room with the saved one: floor, colours, walls and props (by template
	/// identifier), with wall props joined to their walls and door openings cut again.
	/// </summary>
	public void LoadRoom(BasicRoomSave save)
	{
		DestroyRoom();

		roomName = save.name;
		CreateFloor(Vector3.zero, save.dimensions);

		Materials.Walls.color = ToColor(save.wallsColor);
		Materials.Floors.color = ToColor(save.floorsColor);

		foreach (var wall in save.walls)
		{
			Wall.CreateWall(wall.pointA, wall.pointB, wall.height);
		}

		var templates = Props.GetPropTemplates().ToList();
		foreach (var propSave in save.props)
		{
			var prop = Props.SpawnProp(templates.First(t => t.uniqueIdentifier == propSave.templateIdentifier));
			prop.transform.position = propSave.position;
			prop.transform.rotation = propSave.rotation;
			prop.transform.localScale = propSave.scale;
			prop.disability = propSave.disability;

			if (prop.propTemplate.propType == PropType.Wall)
			{
				JoinToWall(prop);
			}
		}
	}

	/// <summary>
	/// Joins a wall prop to the wall piece straight under it and, for a door, cuts its opening in
	/// that piece as MouseToolPlacingWallProps does.
	/// </summary>
	void JoinToWall(Prop prop)
	{
		Vector3 point = prop.transform.position;
		var hit = Physics.RaycastAll(new Ray(new Vector3(point.x, 10f, point.z), Vector3.down), 20f)
			.Where(h => h.collider.GetComponentInParent<Wall>() != null && h.collider.GetComponent<WallEditingHandle>() == null)
			.OrderBy(h => h.distance)
			.FirstOrDefault();

		if (hit.collider == null) return;

		prop.wall = hit.collider.GetComponentInParent<Wall>();

		if (prop.propTemplate.specialPropType == SpecialPropType.Door)
		{
			foreach (var cube in Utils.CutHoleInCube(hit.collider.gameObject, point, prop.width, prop.propTemplate.dimensions.y))
			{
				cube.transform.SetParent(prop.wall.transform);
			}
		}
	}

	static SVector3 ToVector(Color color)
	{
		return new Vector3(color.r, color.g, color.b);
	}

	static Color ToColor(SVector3 color)
	{
		return new Color(color.x, color.y, color.z);
	}
}
