using UnityEngine;

/// <summary>
/// Thumbnails of prop templates for the editor's buttons.
/// </summary>
public static class PropRenderer
{
    const int size = 128;

    public static Texture RenderProp(PropTemplate template)
    {
        return new Texture2D(size, size);
    }
}
