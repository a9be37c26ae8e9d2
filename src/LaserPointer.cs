/*
 * Draws a straight pointer line through the required LineRenderer, coloring it from one of three
 * inspector gradients or from a single flat color. The SetFromTransform and SetFromRay overloads
 * all end in SetFromRay(Ray), which places the line and shows it.
 */
using UnityEngine;

[RequireComponent(typeof(LineRenderer))]
public class LaserPointer : Singleton<LaserPointer>
{
    public Gradient normalColor;
    public Gradient highlightedColor;
    public Gradient invalidColor;

    LineRenderer lineRender;

    public enum LaserPointerColor
    {
        Normal,
        Highlighted,
        Invalid
    }

    private void Awake()
    {
        base.Awake();

        lineRender = GetComponent<LineRenderer>();
        // Starts with the normal gradient. This call must follow the caching of lineRender, since
        // SetColor writes through it.
        SetColor(LaserPointerColor.Normal);
    }

    public void SetColor(LaserPointerColor c)
    {
        switch (c)
        {
            case LaserPointerColor.Normal:
                lineRender.colorGradient = normalColor;
                break;
            case LaserPointerColor.Highlighted:
                lineRender.colorGradient = highlightedColor;
                break;
            case LaserPointerColor.Invalid:
                lineRender.colorGradient = invalidColor;
                break;
        }
    }

    public void SetColor(Color c)
    {
        // One color key and one opaque alpha key, both at time 0, give a single uniform color
        // along the whole line.
        Gradient gradient = new Gradient();
        gradient.colorKeys = new GradientColorKey[]{
            new GradientColorKey(c, 0)
        };
        gradient.alphaKeys = new GradientAlphaKey[]{
            new GradientAlphaKey(1.0f, 0)
        };
        lineRender.colorGradient = gradient;
    }

    public void Show()
    {
        lineRender.enabled = true;
    }

    public void Hide()
    {
        lineRender.enabled = false;
    }

    public void SetFromTransform(Transform transform, float maxDistance = 100)
    {
        SetFromRay(transform.position, transform.forward, maxDistance);
    }

    public void SetFromRay(Vector3 origin, Vector3 direction, float maxDistance = 100)
    {
        SetFromRay(new Ray(origin, direction), maxDistance);
    }

    /// <summary>
    /// Unity's Ray normalizes its direction, so the line runs exactly maxDistance from the origin,
    /// 100 units by default.
    /// </summary>
    public void SetFromRay(Ray ray, float maxDistance = 100)
    {
        lineRender.SetPositions(new Vector3[] { ray.origin, ray.origin + ray.direction * maxDistance });
        Show();
    }
}
