using UnityEngine;

/// <summary>
/// A wall between two floor points: a primaryCube shaped by Utils.SetCubeByPoints (0.1 m thick) and
/// a WallEditingHandle on top of each end, whose firstPoint is the opposite end.
/// </summary>
public class Wall : MonoBehaviour
{
	public GameObject primaryCube;
	public WallEditingHandle[] handles;
	public Vector3 pointA;
	public Vector3 pointB;
	public float height;

	/// <summary>
	/// An empty wall under the room; its cube and handles show once SetPoints gives it its ends.
	/// The handles of a wall that is not editable stay disabled.
	/// </summary>
	public static Wall CreateWall(bool editable)
	{
		var wall = new GameObject("Wall").AddComponent<Wall>();
		wall.transform.SetParent(Room.instance.transform, false);

		wall.primaryCube = GameObject.CreatePrimitive(PrimitiveType.Cube);
		wall.primaryCube.name = "PrimaryCube";
		wall.primaryCube.GetComponent<Renderer>().sharedMaterial = Materials.Walls;
		wall.primaryCube.transform.SetParent(wall.transform, false);
		wall.primaryCube.SetActive(false);

		wall.handles = new WallEditingHandle[2];
		for (int i = 0; i < 2; i++)
		{
			var handle = GameObject.CreatePrimitive(PrimitiveType.Sphere);
			handle.name = "WallEditingHandle";
			handle.GetComponent<Renderer>().sharedMaterial = Materials.Accent;
			handle.transform.SetParent(wall.transform, false);
			handle.transform.localScale = Vector3.one * 0.3f;
			handle.SetActive(false);

			wall.handles[i] = handle.AddComponent<WallEditingHandle>();
			wall.handles[i].wall = wall;
			wall.handles[i].enabled = editable;
		}

		return wall;
	}

	public static Wall CreateWall(Vector3 pointA, Vector3 pointB, float height)
	{
		var wall = CreateWall(true);
		wall.SetPoints(pointA, pointB, height);
		return wall;
	}

	public void SetPoints(Vector3 pointA, Vector3 pointB, float height)
	{
		this.pointA = pointA;
		this.pointB = pointB;
		this.height = height;

		Utils.SetCubeByPoints(primaryCube, pointA, pointB, height);
		SetHandle(handles[0], pointA, pointB);
		SetHandle(handles[1], pointB, pointA);
	}

	void SetHandle(WallEditingHandle handle, Vector3 end, Vector3 oppositeEnd)
	{
		handle.transform.localPosition = end + Vector3.up * height;
		handle.firstPoint = oppositeEnd;
		handle.gameObject.SetActive(true);
	}
}
