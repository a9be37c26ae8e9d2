using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Full-screen overlay that darkens the view behind a message.
/// </summary>
public class ScreenFade : Singleton<ScreenFade>
{
    public Image image;

    /// <summary>
    /// Tweens the overlay's alpha to targetAlpha over duration seconds; a new fade replaces one
    /// still running.
    /// </summary>
    public void Fade(float targetAlpha, float duration)
    {
        DOTween.Kill(image);
        Color target = image.color;
        target.a = targetAlpha;
        DOTween.To(() => image.color, (Color c) => image.color = c, target, duration).SetTarget(image);
    }
}
