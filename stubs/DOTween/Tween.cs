// Stand-in for DOTween's tweens: values driven from a start to an end value over time on the frame loop (Host.Ticked).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public abstract class Tween
    {
        public object target;
        public TweenCallback onComplete;

        internal float duration, elapsed;
        /// <summary>
        /// Tweens here ease linearly unless SetEase is called. DOTween's default ease is OutQuad.
        /// </summary>
        internal Ease easeType = Ease.Linear;
        internal bool autoKill = true, active = true, isPlaying = true, isBackwards, isComplete, startupDone;

        protected Tween(float duration)
        {
            this.duration = Math.Max(0f, duration);
            TweenManager.tweens.Add(this);
        }

        protected abstract void Startup();
        protected abstract void Apply(float easedTime);

        internal void Tick(float dt)
        {
            if (!active || !isPlaying)
                return;
            if (target is UnityEngine.Object o && o == null)
            {
                Kill();
                return;
            }
            elapsed = Math.Clamp(elapsed + (isBackwards ? -dt : dt), 0f, duration);
            Render();
            if (!isBackwards && elapsed >= duration)
                Finish();
            else if (isBackwards && elapsed <= 0f)
            {
                isPlaying = false;
            }
        }

        void Render()
        {
            if (!startupDone)
            {
                startupDone = true;
                Startup();
            }
            float t = duration > 0 ? elapsed / duration : (elapsed > 0 || !isBackwards ? 1f : 0f);
            Apply(EaseFunctions.Evaluate(easeType, t));
        }

        void Finish()
        {
            isComplete = true;
            isPlaying = false;
            onComplete?.Invoke();
            if (autoKill)
                Kill();
        }

        internal void Play()
        {
            if (active && !isPlaying && (!isBackwards && !isComplete || isBackwards && elapsed > 0))
            {
                isPlaying = true;
            }
        }

        internal void Pause()
        {
            if (active && isPlaying)
            {
                isPlaying = false;
            }
        }

        internal void SetDirection(bool backwards)
        {
            isBackwards = backwards;
            if (backwards)
                isComplete = false;
            Play();
        }

        /// <summary>Jumps to the end and calls onComplete; no effect on a finished tween.</summary>
        internal void Complete()
        {
            if (!active || isComplete)
                return;
            isBackwards = false;
            elapsed = duration;
            Render();
            Finish();
        }

        internal void Kill()
        {
            if (!active)
                return;
            active = isPlaying = false;
            TweenManager.tweens.Remove(this);
        }
    }

    /// <summary>Holds while the tween is alive and not complete.</summary>
    sealed class TweenWait : YieldInstruction
    {
        readonly Tween tween;
        internal TweenWait(Tween tween) { this.tween = tween; }
        internal override bool KeepWaiting => tween.active && !tween.isComplete;
    }

    static class TweenManager
    {
        internal static readonly List<Tween> tweens = new List<Tween>();

        static TweenManager()
        {
            Host.Ticked += Update;
            Host.Resetting += () =>
            {
                foreach (var t in tweens)
                    t.active = t.isPlaying = false;
                tweens.Clear();
            };
        }

        /// <summary>An exception in a tween's setter or callbacks is logged and kills that tween, as DOTween's safe mode does.</summary>
        static void Update()
        {
            foreach (var t in tweens.ToArray())
            {
                try
                {
                    t.Tick(Time.deltaTime);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    t.Kill();
                }
            }
        }
    }
}

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    public class TweenerCore<T> : Tween
    {
        readonly DOGetter<T> getter;
        readonly DOSetter<T> setter;
        readonly Func<T, T, float, T> lerp;
        public T startValue, endValue;

        internal TweenerCore(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, Func<T, T, float, T> lerp) : base(duration)
        {
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.lerp = lerp;
        }

        /// <summary>The start value is read when the tween first runs, as in DOTween.</summary>
        protected override void Startup() => startValue = getter();
        protected override void Apply(float easedTime) => setter(lerp(startValue, endValue, easedTime));
    }
}
