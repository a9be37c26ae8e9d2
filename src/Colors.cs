/*
 * Pairs a sprite with a color in a serializable holder, and offers three fixed RGB colors, each
 * built fresh on every read.
 */
using UnityEngine;

[System.Serializable]
public class ColorIcon
{
    public Sprite icon;
    public Color color;

    public ColorIcon (Sprite icon, Color color)
    {
        this.icon = icon;
        this.color = color;
    }
}

public static class Colors
{
    public static Color Red { get => new Color (1, 0.1f, 0f); }
    public static Color Orange { get => new Color (1, 0.6f, 0f); }
    public static Color Blue { get => new Color (0.1f, 0.6f, 1); }
}
