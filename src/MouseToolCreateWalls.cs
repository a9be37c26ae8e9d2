/*
 * Lets the user draw walls by dragging and reshape existing walls through their editing handles.
 * Each frame, ToolUpdate first finds an enabled WallEditingHandle under the cursor and gives it a
 * white outline. A press on a handle adopts that handle's wall and anchor point. A press
 * elsewhere, when not over UI, creates a new wall anchored at the snapped hit point. While the
 * button is held, the wall is stretched from firstPoint to the point from Raycast, and on release
 * the floor grid and paths are refreshed and the wall is let go.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class MouseToolCreateWalls : MouseTool
{
	/// <summary>
	/// Wall being stretched, null between drags; newWall tells ToolDestroyed whether it was created
	/// by this tool.
	/// </summary>
	Wall wall;
	bool newWall;

	Vector3 firstPoint;
	Vector3 secondPoint;
	Vector3 nearestPoint;

	public override void ToolCreated()
	{
	}

	WallEditingHandle lastHandle;
	public override void ToolDestroyed()
	{
		if(lastHandle != null)
		{
            BELVONO.ErgoON.Edytor.Outline.GetOutline(lastHandle.gameObject).Hide();
		}

		// A new wall still held when the tool is switched is destroyed, so a drag cut short by a tool
		// change leaves no wall behind; a wall reshaped by its handle is kept.
		if(wall != null && newWall)
		{
			GameObject.Destroy(wall.gameObject);
		}
	}

    public override void ToolUpdate()
    {
        var _preRay = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit _preHit = new RaycastHit() { distance = 200f };
        WallEditingHandle _handle = null;

            foreach (var a in Physics.RaycastAll(_preRay, 100f))
            {
                var h = a.collider.GetComponentInParent<WallEditingHandle>();
                if(h != null && h.enabled)
                {
                    _handle = h;
                    break;
                }
            }

        if(lastHandle != _handle)
        {
            // set out of zone
            if(lastHandle != null)
            {
                BELVONO.ErgoON.Edytor.Outline.GetOutline(lastHandle.gameObject).Hide();
            }

            // set in zone
            if(_handle != null)
            {
                BELVONO.ErgoON.Edytor.Outline.GetOutline(_handle.gameObject).SetColor(Color.white).Show();
            }

            lastHandle = _handle;
        }

        {
            if(_handle != null && Input.GetMouseButtonDown(0))
            {
                wall = _handle.wall;
                newWall = false;
                firstPoint = _handle.firstPoint;
                // Returning skips the stretch branch below for this frame, so the adopted wall is
                // first reshaped on the next frame the button is held.
                return;
            }
        }


		// create a wall with two clicks
		if(wall == null && Input.GetMouseButtonDown(0) && !EventSystem.current.IsPointerOverGameObject())
		{
			Vector3 pos = Raycast();

			if(pos != Vector3.zero)
			{
				wall = Wall.CreateWall(true);
				newWall = true;
				firstPoint = pos;
			}
		}
		// else update two points
		else if(Input.GetMouseButton(0) && wall != null)
		{
			secondPoint = Raycast();

			wall.SetPoints(firstPoint, secondPoint, 2.5f);
		}
		else if(Input.GetMouseButtonUp(0))
		{
            Singleton<FloorVisualizer>.instance.UpdateGridAndPaths(null);
            wall = null;
		}
    }

	/// <summary>
	/// Returns the nearest hit under the cursor that is not part of the wall being drawn, so the
	/// drag never snaps onto its own geometry, flattened to y = 0 and snapped to a 0.1 grid. With
	/// no qualifying hit, nearestPoint keeps its value from the previous call and that point is
	/// returned again.
	/// </summary>
	Vector3 Raycast()
	{
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		float closestDistance = float.MaxValue;
		foreach(RaycastHit hit in Physics.RaycastAll(ray, 100f))
		{
			var w = hit.collider.GetComponentInParent<Wall>();

			bool closer = hit.distance < closestDistance;
			if(closer)
			{
				bool notCurrentWall = w == null || w != wall;
				if(notCurrentWall)
				{
					closestDistance = hit.distance;
					nearestPoint = hit.point;
				}
			}
		}

		nearestPoint.y = 0f;
		nearestPoint = Utils.SnapVectorToGrid(nearestPoint, 0.1f);

		return nearestPoint;
	}
}
