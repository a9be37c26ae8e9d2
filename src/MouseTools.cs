/*
 * Holds the active mouse tool and drives it: each frame ToolUpdate runs on the tool, and Escape
 * switches to the default tool.
 */
using UnityEngine;

public class MouseTools : MonoBehaviour
{
    public static MouseTool currentMouseTool;
    public static MouseTool defaultMouseTool;

    /// <summary>
    /// The old tool's ToolDestroyed runs before the new tool's ToolCreated, so tools that hold a
    /// prop must clear it before calling this; passing null leaves no tool active.
    /// </summary>
    public static void SetTool(MouseTool tool, bool setAsDefault = false)
    {
        if(currentMouseTool != null) currentMouseTool.ToolDestroyed();
        if(tool != null) tool.ToolCreated();
        currentMouseTool = tool;
        if(setAsDefault) SetDefaultMouseTool(tool);
    }

    public static void SetDefaultMouseTool(MouseTool tool)
    {
        defaultMouseTool = tool;
    }

    void Update()
    {
        if(currentMouseTool != null) currentMouseTool.ToolUpdate();
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            SetTool(defaultMouseTool);
        }
    }
}
