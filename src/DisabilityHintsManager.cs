/*
 * Holds hint assets and the user's disability bitmask. On a menu selection it toasts the first
 * matching hint and drops show-once hints from the list.
 */
using System.Collections.Generic;
using UnityEngine;

public class DisabilityHintsManager : Singleton<DisabilityHintsManager>
{
    public List<DisabilityHintTemplate> hints;

    int selectedDisabilities;

    void Start()
    {

    }

    private void OnDestroy()
    {

    }

    public void SetDisabilities(int disabilities)
    {
        selectedDisabilities = disabilities;
    }

    public void OnMenuItemSelected(BELVONO.MenuItem item)
    {
        foreach(var hint in hints)
        {
            if(hint.displayEvent == DisabilityHintEvent.OnMenuItemSelect && hint.menuItemSelected == item.template && DisabilitySelected((int) hint.disabilities) == true)
            {
                Toast.DisplayMessage(hint.message);
                if(hint.displayOnce == true)
                {
                    // The break right after keeps the foreach from advancing over the changed
                    // list.
                    hints.Remove(hint);
                }

                break;
            }
        }
    }

    public bool DisabilitySelected(int disability)
    {
        // Any shared bit matches: hint 0b0110 against selected 0b0010 gives 2, so true.
        return (disability & selectedDisabilities) > 0;
    }
}
