/*
 * Measures a distance by dragging. A small sphere follows the cursor hit, a press fixes the first
 * point, holding the button stretches the ruler to the current hit, and release shows the length
 * in meters and ends the tool. The sphere and ruler are created in ToolCreated and destroyed in
 * ToolDestroyed.
 */
using UnityEngine;

public class MouseToolRuler : MouseTool
{
	Ruler ruler;
	GameObject cursor;
	
	Vector3 firstPoint;
	bool firstPointReady;

    public override void ToolCreated()
    {
		cursor = GameObject.CreatePrimitive(PrimitiveType.Sphere);
		cursor.transform.localScale = Vector3.one*0.05f;
		cursor.GetComponent<Renderer>().sharedMaterial = Materials.Accent;
        ruler = Ruler.CreateRuler();

		Toast2D.DisplayMessage("Narzędzie linijka włączone", 1f);
	}

    public override void ToolDestroyed()
    {
		ruler.Destroy();
		GameObject.Destroy(cursor);
	}

    public override void ToolUpdate()
    {
        foreach(RaycastHit hit in Physics.RaycastAll(Camera.main.ScreenPointToRay(Input.mousePosition), 100f))
		{
			// The sphere has a collider from CreatePrimitive, so it is skipped; every other hit
			// moves the sphere, so the last hit processed decides its position.
			if(hit.collider.gameObject == cursor) continue;

			cursor.transform.position = hit.point;
			
			if(Input.GetMouseButtonDown(0))
			{
				firstPoint = hit.point;
				firstPointReady = true;
			}
			else if(Input.GetMouseButton(0))
			{
				ruler.SetPoints(firstPoint, hit.point);
			}
		}
		
		// Requiring firstPointReady means a release without a press made while this tool was
		// active does not end it.
		if(firstPointReady && Input.GetMouseButtonUp(0))
		{
			Toast2D.DisplayMessage("Zmierzony dystans: " + ruler.distance.ToString("0.00") + "m", 3f);
			MouseTools.SetTool(null);
			return;
		}
	}
}
