/*
 * Slides a wall-mounted prop, such as a door, along whichever wall the cursor hits. Each frame the
 * prop moves to the hit point at the template's floor height, turns 90 degrees from the wall
 * collider, is scaled on x to the requested width, and is flipped 180 degrees while a
 * scroll-driven toggle is on. A click on a static prop or a door projects it onto the wall's plane
 * and cuts a hole of its width and height in the wall cube. The click then refreshes floor paths,
 * links the prop to its wall and ends the tool.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class MouseToolPlacingWallProps : MouseTool
{
	PropTemplate template;
	float width;
	Prop spawnedProp;
	bool rotated;
	
	public MouseToolPlacingWallProps(Prop existingProp)
	{
		template = existingProp.propTemplate;
		width = existingProp.width;

		spawnedProp = existingProp;
	}

    public MouseToolPlacingWallProps(PropTemplate template, float width)
    {
        this.template = template;
        this.width = width;
    }

    public override void ToolCreated()
    {
        if(spawnedProp == null) spawnedProp = Props.SpawnProp(template);

		// A width below 0.90 raises a ProperDoor event for the prop in DisabilityProblems as soon
		// as the tool starts.
		if(width < 0.90f)
		{
			Singleton<DisabilityProblems>.instance.SetEvent(spawnedProp, DisabilityProblemEvent.ProperDoor);
		}
    }

    public override void ToolDestroyed()
    {
        if(spawnedProp)
        {
            Props.DestroyProp(spawnedProp);
        }
    }

    public override void ToolUpdate()
    {
        var _pair = Raycast();
		if(_pair.Value != null && spawnedProp != null)
		{
            Vector3 snappedPoint = _pair.Key.point;
            snappedPoint.y = template.distanceFromFloor;

            GameObject collider = _pair.Key.collider.gameObject;
            spawnedProp.transform.position = snappedPoint;
            spawnedProp.transform.rotation = collider.transform.rotation *
                Quaternion.Euler(0, 90, 0);
            // With a width of 1.2 and a template width of 0.8, the x scale is 1.5.
            spawnedProp.transform.localScale = new Vector3(width / template.dimensions.x, 1, 1);

            // Every frame with any scroll flips the toggle, so a single scroll frame turns the
            // prop around.
            if(Input.mouseScrollDelta.y != 0) rotated = !rotated;
            if(rotated) spawnedProp.transform.Rotate(new Vector3(0, 180, 0));

    		if(Input.GetMouseButtonDown(0))
    		{
				if(template.propType == PropType.Static || template.specialPropType == SpecialPropType.Door)
				{
                    // The point is projected onto the plane through the collider's origin, normal
                    // to its right axis, and the hole is cut there.
                    snappedPoint = new Plane(collider.transform.right, collider.transform.position).ClosestPointOnPlane(snappedPoint);
                    spawnedProp.transform.position = snappedPoint;
                    
                    foreach(var newCube in Utils.CutHoleInCube(_pair.Key.collider.gameObject,
						snappedPoint, width, template.dimensions.y))
					{
						// The cube pieces returned by CutHoleInCube are parented under the wall
						// that was hit.
						newCube.transform.SetParent(_pair.Value.transform);
					}
				}

				Singleton<FloorVisualizer>.instance.UpdateGridAndPaths(null);

                Views.instance.WallPropPlacedOrEdited();

                spawnedProp.wall = _pair.Key.collider.GetComponentInParent<Wall>();
                // Nulling before SetTool keeps ToolDestroyed from destroying the placed prop.
                spawnedProp = null;

                MouseTools.SetTool(null, false);
            }
        }
    }

    /// <summary>
    /// Returns the nearest hit that belongs to a Wall, paired with that wall; when nothing
    /// qualifies, the wall is null and the hit is a default value, which ToolUpdate detects through
    /// Value.
    /// </summary>
    KeyValuePair<RaycastHit, Wall> Raycast()
    {
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        float closestDistance = float.MaxValue;
        RaycastHit _hit = new RaycastHit();
        Wall wall = null;
        foreach(RaycastHit hit in Physics.RaycastAll(ray, 100f))
        {
        	var w = hit.collider.GetComponentInParent<Wall>();
        	if(hit.distance < closestDistance && w != null)
        	{
                wall = w;
                closestDistance = hit.distance;
                _hit = hit;
            }
        }

        return new KeyValuePair<RaycastHit, Wall>(_hit, wall);
    }
}
