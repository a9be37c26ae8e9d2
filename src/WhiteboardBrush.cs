/*
 * Remembers the WhiteboardCanvas whose trigger it entered and, every frame while inside, paints a
 * disc of its color at its position. Leaving a trigger clears the canvas only if it is the
 * remembered one.
 */
using UnityEngine;

public class WhiteboardBrush : MonoBehaviour
{
    public Color color;
    public int radius = 10;

    WhiteboardCanvas whiteboardCanvas;

    void OnTriggerEnter(Collider other)
    {
        var canvas = other.GetComponent<WhiteboardCanvas>();
        if( canvas != null )
        {
            whiteboardCanvas = canvas;
        }
    }

    void OnTriggerExit(Collider other)
    {
        var canvas = other.GetComponent<WhiteboardCanvas>();
        if(canvas == whiteboardCanvas)
        {
            whiteboardCanvas = null;
        }
    }

    void Update()
    {
        if (whiteboardCanvas)
        {
            whiteboardCanvas.Draw(transform.position, color, radius);
        }
    }
}
