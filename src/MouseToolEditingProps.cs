/*
 * Hover-and-click selection for any prop, highlighted by enabling or disabling a QuickOutline
 * component. The nearest prop under the cursor is found as in the floor editing tool. A click
 * opens the desk editor for desks, hands static props to MouseToolPlacingWallProps and all others
 * to MouseToolPlacingFloorProps. Before a static prop linked to a wall is handed over, a thin cube
 * with the wall's material is built at the prop's spot beside the wall's primary cube.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class MouseToolEditingProps : MouseTool
{
	Prop lastProp;

    public override void ToolCreated()
    {
    }

    public override void ToolDestroyed()
    {
		if(lastProp != null)
		{
            var _qo = lastProp.GetComponent<QuickOutline>();
            // The component is added on demand, so every prop can be un-highlighted even if it
            // never had one.
            if(_qo == null) _qo = lastProp.gameObject.AddComponent<QuickOutline>();
            _qo.enabled = false;
		}
    }

    public override void ToolUpdate()
    {
        var _preRay = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit _preHit = new RaycastHit() { distance = 200f };
        Prop _prop = null;

        {
            float closestDistance = _preHit.distance;
            if(!EventSystem.current.IsPointerOverGameObject())
            {
                foreach(RaycastHit hit in Physics.RaycastAll(_preRay, 100f))
                {
                    var prop = hit.collider.GetComponentInParent<Prop>();
                    if(prop != null)
                    {
                        bool closer = hit.distance < closestDistance;
                        if(closer)
                        {
                            _prop = prop;
                            closestDistance = hit.distance;
                        }
                    }
                }
            }
        }

        if(lastProp != _prop)
        {
            // set out of zone
            if(lastProp != null)
            {
                var _qo = lastProp.GetComponent<QuickOutline>();
                if(_qo == null) _qo = lastProp.gameObject.AddComponent<QuickOutline>();
                _qo.enabled = false;
            }

            // set in zone
            if(_prop != null)
            {
                var _qo = _prop.GetComponent<QuickOutline>();
                if(_qo == null) _qo = _prop.gameObject.AddComponent<QuickOutline>();
                _qo.enabled = true;
            }

            lastProp = _prop;
        }

        if(_prop != null && Input.GetMouseButtonDown(0))
        {
			if(_prop.propTemplate.specialPropType == SpecialPropType.Desk)
			{
				Views.instance.DeskEditor_ShowEditor(_prop);
			}
			else if(_prop.propTemplate.propType == PropType.Static)
			{
                if(_prop.wall != null)
                {
                    GameObject walkableCube = GameObject.CreatePrimitive(PrimitiveType.Cube);
                    // The cube is 0.1 along its local x, as tall as the template height and as
                    // wide as the prop's scaled width; lastProp is the same object as _prop at
                    // this point.
                    walkableCube.transform.localScale = new Vector3(0.1f, lastProp.propTemplate.dimensions.y, lastProp.width);
                    // Raising the centre by half the template height puts the cube's base at the
                    // prop's pivot height.
                    walkableCube.transform.position = new Vector3(lastProp.transform.position.x, lastProp.transform.position.y + lastProp.propTemplate.dimensions.y/2, lastProp.transform.position.z);
                    // Copying the forward axis of the wall's primary cube gives the new cube the
                    // wall's orientation.
                    walkableCube.transform.forward = lastProp.wall.primaryCube.transform.forward;
                    walkableCube.GetComponent<Renderer>().sharedMaterial = _prop.wall.primaryCube.GetComponent<Renderer>().sharedMaterial;
                    // Passing true keeps the world placement computed above while moving the cube
                    // into the wall's hierarchy.
                    walkableCube.transform.SetParent(_prop.wall.primaryCube.transform.parent, true);
                }

				MouseTools.SetTool(new MouseToolPlacingWallProps(lastProp));
			}
			else
			{
                MouseTools.SetTool(new MouseToolPlacingFloorProps(lastProp));
			}
        }
    }
}
