/*
 * Abstract base in which each tool implements created, destroyed and update hooks.
 */
using UnityEngine;

public abstract class MouseTool
{
    public abstract void ToolCreated();

    public abstract void ToolDestroyed();

    public abstract void ToolUpdate();
}
