/*
 * Moves a floor prop with the cursor until a click drops it. ToolCreated spawns a prop from the
 * template unless an existing one was passed in, creates four distance rulers and shows the floor
 * overlay. Each ToolUpdate sets the prop on the nearest upward-facing surface and turns it 15
 * degrees per scroll unit with smoothing. It then checks the prop's box for overlaps (red outline)
 * and its PropAreas for obstruction (orange outline and a warning toast). Only a clear spot lets a
 * click place the prop and switch to MouseToolEditingFloorProps; if the tool ends while still
 * holding the prop, the prop is destroyed.
 */
using System;
using UnityEngine;

public class MouseToolPlacingFloorProps : MouseTool
{
	PropTemplate	template;
	Action<Prop>	onPropPlaced;
	Prop			spawnedProp;
	/// <summary>
	/// Angles the prop eases toward; SmoothDampAngle keeps its running velocity in
	/// targetRotationVelocity.
	/// </summary>
	Vector3		    targetRotation;
	Vector3			targetRotationVelocity;

	Ruler fwdRuler,
		  backRuler,
		  leftRuler,
		  rightRuler;
	
    public MouseToolPlacingFloorProps(PropTemplate template, Action<Prop> onPropPlaced = null)
    {
        this.template = template;
        this.onPropPlaced = onPropPlaced;
    }

    public MouseToolPlacingFloorProps(Prop spawnedProp, Action<Prop> onPropPlaced = null)
    {
        this.spawnedProp = spawnedProp;
        this.template = spawnedProp.propTemplate;
        this.onPropPlaced = onPropPlaced;
    }

    /// <summary>
    /// Reused buffer for OverlapBoxNonAlloc, so at most 16 overlapping colliders are seen per
    /// frame.
    /// </summary>
    Collider[] colliders;
    public override void ToolCreated()
    {
		if(spawnedProp == null)
		{
			spawnedProp = Props.SpawnProp(template);
		    spawnedProp.transform.forward = Vector3.back;
		}
		
		targetRotation = spawnedProp.transform.eulerAngles;

        fwdRuler = Ruler.CreateRuler();
        backRuler = Ruler.CreateRuler();
        rightRuler = Ruler.CreateRuler();
        leftRuler = Ruler.CreateRuler();
        colliders = new Collider[16];

        FloorVisualizer.instance.ShowAll();
    }

    public override void ToolDestroyed()
    {
        // spawnedProp is cleared after a successful placement, so this runs only when the tool is
        // left mid-move, and then the prop is removed and the floor and views are refreshed.
        if(spawnedProp)
		{
            Props.DestroyProp(spawnedProp);
            FloorVisualizer.instance.UpdateGridAndPaths(spawnedProp);
            Views.instance.PropPlacedOrRemoved(spawnedProp, true);
            spawnedProp = null;
		}

        fwdRuler.Destroy();
        backRuler.Destroy();
        rightRuler.Destroy();
        leftRuler.Destroy();
        if(warningToast != null) warningToast.Hide();

        // spawnedProp is null by this point on both paths, and after a placement onPropPlaced has
        // already been cleared.
        if(onPropPlaced != null) onPropPlaced(spawnedProp);
    }

	Toast2D warningToast;
	float lastPathUpdate;
	float pathUpdateInterval = .5f;
	
	public override void ToolUpdate()
	{
		if(spawnedProp == null) return;
		

        RaycastHit hit = new RaycastHit();
		hit.distance = 200f;
        foreach(RaycastHit h in Physics.RaycastAll(Camera.main.ScreenPointToRay(Input.mousePosition), 100f))
		{
			// A normal with a dot product above 0.5 against up is within 60 degrees of vertical,
			// so walls and ceilings are skipped, as are the prop's own colliders.
			bool upwards = Vector3.Dot(h.normal, Vector3.up) > 0.5f,
				bestDistance = h.distance < hit.distance,
				notSelf = !h.collider.transform.IsChildOf(spawnedProp.transform);

			 if(upwards && bestDistance && notSelf)
			 {
				 hit = h;
			 }
		}
		
		// A distance still at 200 means no surface qualified, and the prop stays where it was this
		// frame.
		if(hit.distance < 200f && spawnedProp != null)
		{
			Vector3 snappedPoint = Utils.SnapVectorToGrid(hit.point, 0.05f);
			// The point is snapped to a 0.05 grid, then lifted by the template's distance from the
			// floor.
			snappedPoint.y += template.distanceFromFloor;
			spawnedProp.transform.position = snappedPoint;
			// A scroll delta of 2 adds 30 degrees of yaw to the target.
			targetRotation = targetRotation + (Vector3.up * Input.mouseScrollDelta.y * 15f);
			spawnedProp.transform.eulerAngles = Utils.SmoothDampAngle(spawnedProp.transform.eulerAngles, targetRotation, ref targetRotationVelocity, 0.05f);
			// Each ruler starts at the middle of one side of the template box, 0.25 up, and points
			// outward along that side's local axis.
			fwdRuler.LaserRuler(spawnedProp.transform.TransformPoint(new Vector3(0, 0.25f, spawnedProp.propTemplate.dimensions.z/2)), spawnedProp.transform.TransformDirection(Vector3.forward));
			backRuler.LaserRuler(spawnedProp.transform.TransformPoint(new Vector3(0, 0.25f, spawnedProp.propTemplate.dimensions.z/-2)), spawnedProp.transform.TransformDirection(Vector3.back));
			rightRuler.LaserRuler(spawnedProp.transform.TransformPoint(new Vector3(spawnedProp.propTemplate.dimensions.x/2, 0.25f, 0)), spawnedProp.transform.TransformDirection(Vector3.right));
			leftRuler.LaserRuler(spawnedProp.transform.TransformPoint(new Vector3(spawnedProp.propTemplate.dimensions.x/-2, 0.25f, 0)), spawnedProp.transform.TransformDirection(Vector3.left));

			
			var outline = BELVONO.ErgoON.Edytor.Outline.GetOutline(spawnedProp.gameObject);

			Vector3 _size = spawnedProp.propTemplate.dimensions * 0.5f;
			if(spawnedProp.width != -1) _size.x *= spawnedProp.transform.localScale.x;
			// The box's centre is raised by its half height plus 0.01, so its bottom sits just
			// above the surface the prop stands on.
			int collidersLength = Physics.OverlapBoxNonAlloc(spawnedProp.transform.position + new Vector3(0, _size.y + 0.01f, 0), _size, colliders, spawnedProp.transform.rotation);
			for(int i = 0; i < collidersLength; ++i)
			{
				if(!colliders[i].transform.IsChildOf(spawnedProp.transform))
				{
					outline.SetColor(Color.red);
                    outline.Show();

					// Returning here blocks the click below, so an overlapping prop cannot be
					// placed, and skips the grid refresh.
					return;
				}
			}
			outline.Hide();
            
            // On each clear frame, a desk marked for the Physical disability is offered to the
            // path checker, which ignores props already queued.
            if((spawnedProp != null) && (spawnedProp.propTemplate.specialPropType == SpecialPropType.Desk) && (spawnedProp.disability == Disability.Physical))
            {
                PropPathUpdater.instance.EnqueueProp(spawnedProp);
            }

			foreach(PropArea area in spawnedProp.propAreas)
			{
				// An area counts as blocked when any collider overlaps its box.
				if(Physics.CheckBox(area.transform.position, area.size * 0.5f, area.transform.rotation))
				{
					outline.SetColor(new Color(1, 0.5f, 0, 1));
                    outline.Show();

					if(warningToast == null && area.message != "")
					{
						// The toast is created once while an area stays blocked and is hidden when
						// the areas clear or the tool ends.
						warningToast = Toast2D.DisplayMessage(area.message, new Color(1, 0.7f, 0.2f, 1), -1000000f);
					}

					return;
				}
			}
			if(warningToast != null)
			{
				warningToast.Hide();
				warningToast = null;
			}
			
			FloorVisualizer.instance.UpdateGridAndPaths(null);

    		if(Input.GetMouseButtonDown(0))
            {
                // Clearing spawnedProp before SetTool matters, because SetTool calls
                // ToolDestroyed, which would otherwise destroy the prop just placed.
                Views.instance.PropPlacedOrRemoved(spawnedProp, false);
                if(onPropPlaced != null) onPropPlaced(spawnedProp);
                onPropPlaced = null;
                spawnedProp = null;
                MouseTools.SetTool(new MouseToolEditingFloorProps());
            }
        }
    }
}
