/*
 * Turns pointer drags inside a container image into a direction vector clamped to length 1, and
 * moves the stick image to match. Pointer down applies the same mapping at once; pointer up
 * returns both to zero.
 */
using UnityEngine;


public class UIJoystick : MonoBehaviour, UnityEngine.EventSystems.IDragHandler, UnityEngine.EventSystems.IEventSystemHandler, UnityEngine.EventSystems.IPointerUpHandler, UnityEngine.EventSystems.IPointerDownHandler
{
    public UnityEngine.UI.Image container;
    public UnityEngine.UI.Image stick;

    public Vector3 direction;

    void Start()
    {
        direction = Vector3.zero;
    }

    #region IDragHandler implementation

    public void OnDrag(UnityEngine.EventSystems.PointerEventData ev)
    {
        Vector2 position = Vector2.zero;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(container.rectTransform, ev.position, ev.pressEventCamera, out position);

        // The local point is divided by the container size, then mapped toward -1..1. With pivot
        // 0, the center (0.5) gives 0 and the right edge gives 1. With pivot 1, local points run
        // negative, and adding 1 shifts them the same way.
        position.x = (position.x / container.rectTransform.sizeDelta.x);
        position.y = (position.y / container.rectTransform.sizeDelta.y);

        float x = (container.rectTransform.pivot.x == 1) ? position.x * 2 + 1 : position.x * 2 - 1;
        float y = (container.rectTransform.pivot.y == 1) ? position.y * 2 + 1 : position.y * 2 - 1;

        direction = new Vector3(x, y, 0);
        direction = (direction.magnitude > 1) ? direction.normalized : direction;

        // The stick travels at most a third of the container size away from its anchor.
        stick.rectTransform.anchoredPosition = new Vector3(direction.x * (container.rectTransform.sizeDelta.x / 3), direction.y * (container.rectTransform.sizeDelta.y) / 3);
    }

    #endregion

    #region IPointerDownHandler implementation

    public void OnPointerDown(UnityEngine.EventSystems.PointerEventData ped)
    {
        OnDrag(ped);
    }
    #endregion

    #region IPointerUpHandler implementation

    public void OnPointerUp(UnityEngine.EventSystems.PointerEventData ped)
    {
        direction = Vector3.zero;
        stick.rectTransform.anchoredPosition = Vector3.zero;
    }

    #endregion
}
