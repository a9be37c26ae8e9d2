/*
 * Hover-and-click selection for props on the floor. Each frame, unless the pointer is over UI, the
 * closest Prop hit by the cursor ray within 100 units gets a white outline and the previously
 * hovered one loses its outline. A click opens the desk editor for desks, or switches to
 * MouseToolPlacingFloorProps to move any other prop. ToolDestroyed hides the outline left on the
 * last hovered prop.
 */
using UnityEngine;
using UnityEngine.EventSystems;

using BELVONO.ErgoON.Edytor;

public class MouseToolEditingFloorProps : MouseTool
{
	Prop lastProp;

    public override void ToolCreated()
    {
    }

    public override void ToolDestroyed()
    {
        if(lastProp != null)
        {
            BELVONO.ErgoON.Edytor.Outline.GetOutline(lastProp.gameObject).Hide();
        }
    }

    public override void ToolUpdate()
    {
        var _preRay = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit _preHit = new RaycastHit() { distance = 200f };
        Prop _prop = null;

        {
            // Starting at 200, above the 100-unit ray length, lets any prop hit count as closer.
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
                BELVONO.ErgoON.Edytor.Outline.GetOutline(lastProp.gameObject).Hide();
            }

            // set in zone
            if(_prop != null)
            {
                BELVONO.ErgoON.Edytor.Outline.GetOutline(_prop.gameObject).SetColor(Color.white).Show();
            }

            lastProp = _prop;
        }

        if(_prop != null && Input.GetMouseButtonDown(0))
        {
            if(_prop.propTemplate.specialPropType == SpecialPropType.Desk)
            {
                Views.instance.DeskEditor_ShowEditor(_prop);
            }
            else
            {
                // lastProp is the same object as _prop here, because the block above has just
                // synced them.
                MouseTools.SetTool(new MouseToolPlacingFloorProps(lastProp));
            }
        }
    }
}
