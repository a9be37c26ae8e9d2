/*
 * Runs a one-shot countdown on the shared CoroutineRunner, calling OnComplete once scaled time has
 * elapsed, or OnInterrupt when StopTimer cancels it. Timers are created only through the static
 * StartTimer factory, which fills the fields before starting the coroutine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Debug = UnityEngine.Debug;

public class Timer
{

    static CoroutineRunner coroutineRunner;
    float time = 0;
    float timeElapsed;

    Action OnComplete;
    Action OnInterrupt;

    Coroutine coroutine;

    public static Timer StartTimer(float time, Action OnComplete)
    {
        return StartTimer(time, OnComplete, () => { });
    }

    public static Timer StartTimer(float time, Action OnComplete, Action OnInterrupt)
    {
        Timer timer = new Timer();

        timer.SetTime(time);
        timer.SetOnComplete(OnComplete);
        timer.SetOnInterrupt(OnInterrupt);

        timer.StartTimer();
        return timer;
    }

    public void StopTimer()
    {
        coroutineRunner.StopCoroutine(coroutine);
        OnInterrupt?.Invoke();
    }

    Timer()
    {
        // Every new timer reassigns the static runner from CoroutineRunner.Instance.
        coroutineRunner = CoroutineRunner.Instance;
    }

    void SetTime(float time)
    {
        this.time = time;
    }

    void SetOnComplete(Action OnComplete)
    {
        this.OnComplete = OnComplete;
    }

    void SetOnInterrupt(Action OnInterrupt)
    {
        this.OnInterrupt = OnInterrupt;
    }
    void StartTimer()
    {
        coroutine = coroutineRunner.StartCoroutine(TimerCoroutine());
    }

    IEnumerator TimerCoroutine()
    {
        // Sums scaled deltaTime once per frame, so a time of 1 at 60 fps completes after about 60
        // frames. A zero or negative time completes at once, inside the StartCoroutine call.
        while (timeElapsed < time)
        {
            timeElapsed += Time.deltaTime;
            yield return null;
        }

        OnComplete?.Invoke();
    }
}
