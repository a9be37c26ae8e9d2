/*
 * Tracks active problems as prop and event pairs kept in two parallel lists, and maps each active
 * event to its DisabilityProblem asset. SetEvent adds a pair only when the prop's disability flags
 * overlap the problem's, UnsetEvent removes pairs, and every addition or removal raises
 * onCurrentProblemsChanged. GetCurrentProblems reads the pairs back as one problem per distinct
 * event.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DisabilityProblems : Singleton<DisabilityProblems>
{
    public delegate void CurrentProblemsChangedDelegate ();
    public event CurrentProblemsChangedDelegate onCurrentProblemsChanged;

    public List<DisabilityProblem> problems = new List<DisabilityProblem> ();

    private List<Prop> currentProps = new List<Prop> ();
    private List<DisabilityProblemEvent> currentEvents = new List<DisabilityProblemEvent> ();

    /// <summary>
    /// Linear search that returns the first problem whose displayEvent matches, or null when none
    /// does.
    /// </summary>
    DisabilityProblem FindProblemByEvent (DisabilityProblemEvent evnt)
    {
        foreach (DisabilityProblem problem in problems)
        {
            if (problem.displayEvent == evnt)
            {
                return problem;
            }
        }

        return null;
    }

    // returns unique events in currentEvents

    List<DisabilityProblemEvent> GetCurrentEvents ()
    {
        List<DisabilityProblemEvent> list = new List<DisabilityProblemEvent> ();
        foreach (DisabilityProblemEvent evnt in currentEvents)
        {
            if (!list.Contains (evnt))
            {
                list.Add (evnt);
            }
        }

        return list;
    }

    /// <summary>
    /// If props A and B both set event E, the pairs are (A,E) and (B,E), but E's problem is yielded
    /// only once. An event with no matching asset yields null.
    /// </summary>
    public IEnumerable<DisabilityProblem> GetCurrentProblems ()
    {
        DisabilityProblemEvent[] events = GetCurrentEvents ().ToArray ();
        foreach (DisabilityProblemEvent ev in events)
        {
            yield return FindProblemByEvent (ev);
        }
    }

    public void SetEvent (Prop prop, DisabilityProblemEvent ev)
    {
        // An identical pair that is already present is a no-op and raises no change event.
        for (int i = 0; i < currentProps.Count; i++)
        {
            if (currentProps[i] == prop && currentEvents[i] == ev)
            {
                return;
            }
        }

        // A null prop skips the flag test. Otherwise a prop whose flags share no bit with the
        // problem's flags is not recorded.
        if (prop != null)
        {
            Disability disability = FindProblemByEvent (ev).disabilities;
            if ((prop.disability & disability) == 0)
            {
                UnsetEvent (prop, ev);
                return;
            }
        }

        currentProps.Add (prop);
        currentEvents.Add (ev);

        if (onCurrentProblemsChanged != null)
        {
            onCurrentProblemsChanged.Invoke ();
        }
    }

    /// <summary>
    /// With a specific event, only the first matching pair is removed. With Invalid, every pair of
    /// the prop is removed, one change event fires per removal, and i-- rechecks the index that
    /// shifted down.
    /// </summary>
    public void UnsetEvent (Prop prop, DisabilityProblemEvent ev = DisabilityProblemEvent.Invalid)
    {
        for (int i = 0; i < currentProps.Count; i++)
        {
            if (currentProps[i] == prop)
            {
                if (currentEvents[i] == ev || ev == DisabilityProblemEvent.Invalid)
                {
                    currentProps.RemoveAt (i);
                    currentEvents.RemoveAt (i);
                    if (onCurrentProblemsChanged != null)
                    {
                        onCurrentProblemsChanged.Invoke ();
                    }

                    if (ev != DisabilityProblemEvent.Invalid)
                        return;

                    i--;
                }
            }
        }
    }
}
