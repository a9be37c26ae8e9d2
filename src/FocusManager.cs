/*
 * Tracks the one FocusGrabber holding focus: SetFocus replaces it and notifies the previous
 * holder, and FocusAvailable lets subscribers decide whether focus is free.
 */
using UnityEngine;
    
public class FocusManager : Singleton<FocusManager>
{
    public FocusGrabber currentlyFocused;

    public delegate bool FocusCheckDelegate(FocusGrabber currentlyFocused);
    public event FocusCheckDelegate onFocusCheck;

    public void SetFocus(FocusGrabber target, FocusGrabber caller = null)
    {
        if(currentlyFocused != target)
        {
            if(currentlyFocused != null && currentlyFocused != caller)
            {
                currentlyFocused.OnFocusLost();
            }

            currentlyFocused = target;
        }
    }

    public bool FocusAvailable()
    {
        if(onFocusCheck != null)
        {
            // With several subscribers, only the last one's return value counts; with none, focus
            // is free only when nobody holds it.
            return onFocusCheck(currentlyFocused);
        }

        return currentlyFocused == null;
    }

    public bool HasFocus(FocusGrabber target)
    {
        return target == currentlyFocused;
    }
}
