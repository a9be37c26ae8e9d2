// Stand-in for DOTween's static API and eases: DOTween.To, Complete, Kill, and the ease curves.
using System;
using System.Linq;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Only two of DOTween's eases exist here.
    /// </summary>
    public enum Ease
    {
        Linear, InOutCirc
    }

    public static class DOTween
    {
        public static TweenerCore<float> To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
            => new TweenerCore<float>(getter, setter, endValue, duration, (a, b, t) => a + (b - a) * t);
        public static TweenerCore<Vector3> To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
            => new TweenerCore<Vector3>(getter, setter, endValue, duration, (a, b, t) => a + (b - a) * t);
        public static TweenerCore<Color> To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
            => new TweenerCore<Color>(getter, setter, endValue, duration, (a, b, t) => a + (b - a) * t);

        /// <summary>
        /// Only a tween's target is matched. DOTween also matches a tween's id, which these tweens
        /// do not have.
        /// </summary>
        static Tween[] Matching(object targetOrId)
            => TweenManager.tweens.Where(t => ReferenceEquals(t.target, targetOrId)).ToArray();

        /// <summary>Sends the tweens with this target to their end (calling onComplete); returns how many.</summary>
        public static int Complete(object targetOrId, bool withCallbacks = false)
        {
            var found = Matching(targetOrId).Where(t => !t.isComplete).ToArray();
            foreach (var t in found)
                t.Complete();
            return found.Length;
        }

        public static int Kill(object targetOrId)
        {
            var found = Matching(targetOrId);
            foreach (var t in found)
                t.Kill();
            return found.Length;
        }
    }

    static class EaseFunctions
    {
        internal static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.InOutCirc:
                    return t < 0.5f ? (1f - MathF.Sqrt(1f - Pow(2f * t, 2))) / 2f : (MathF.Sqrt(1f - Pow(-2f * t + 2f, 2)) + 1f) / 2f;
                default: return t;
            }
        }

        static float Pow(float x, int n) => MathF.Pow(x, n);
    }
}
