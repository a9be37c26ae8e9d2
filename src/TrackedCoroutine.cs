/*
 * Holds a Coroutine handle, a running flag and a completion callback; OnCompleted returns the
 * object itself so calls can be chained.
 */
using DG.Tweening;
using UnityEngine;

public class TrackedCoroutine
{
    public Coroutine Coroutine { get; private set; }
    public bool IsRunning;
    public System.Action OnComplete { get; private set; }

    public TrackedCoroutine OnCompleted(System.Action OnComplete)
    {
        this.OnComplete = OnComplete;
        return this;
    }

    public void SetCoroutine(Coroutine coroutine)
    {
        Coroutine = coroutine;
    }

}
