using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Grid lines every cellSize metres over the room's floor, drawn as one zig-zag line by a
/// LineRenderer and refitted whenever the room's dimensions change.
/// </summary>
public class SquareGrid : Singleton<SquareGrid>
{
	public LineRenderer lines;
	public float cellSize = 1f;

	Vector3 fittedDimensions;

	public static void Show()
	{
		instance.lines.enabled = true;
	}

	public static void Hide()
	{
		instance.lines.enabled = false;
	}

	void Update()
	{
		Vector3 size = Room.instance.dimensions;
		if (size == fittedDimensions) return;
		fittedDimensions = size;

		const float y = 0.01f;
		int columns = Mathf.FloorToInt(size.x / cellSize), rows = Mathf.FloorToInt(size.z / cellSize);
		float right = columns * cellSize;
		var points = new List<Vector3>();

		// Lines of constant x, alternating direction; then back to z = 0 along the last one and
		// lines of constant z, so every joining segment lies on a grid line.
		for (int i = 0; i <= columns; i++)
		{
			points.Add(new Vector3(i * cellSize, y, i % 2 == 0 ? 0f : size.z));
			points.Add(new Vector3(i * cellSize, y, i % 2 == 0 ? size.z : 0f));
		}
		for (int j = 0; j <= rows; j++)
		{
			points.Add(new Vector3(j % 2 == 0 ? right : 0f, y, j * cellSize));
			points.Add(new Vector3(j % 2 == 0 ? 0f : right, y, j * cellSize));
		}

		lines.positionCount = points.Count;
		lines.SetPositions(points.ToArray());
	}
}
