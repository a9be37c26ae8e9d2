// Stand-in for DOTween's extension methods: shortcuts on Transform, tween settings and tween control.
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        static T On<T>(T tween, object target) where T : Tween
        {
            tween.target = target;
            return tween;
        }

        /// <summary>
        /// snapping is ignored here. In DOTween, true rounds the moved values to whole numbers.
        /// </summary>
        public static TweenerCore<Vector3> DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
            => On(DOTween.To(() => target.localPosition, x => target.localPosition = x, endValue, duration), target);
        public static TweenerCore<float> DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
            => On(DOTween.To(() => target.localPosition.y, y => { var p = target.localPosition; p.y = y; target.localPosition = p; }, endValue, duration), target);

        public static TweenerCore<Vector3> DOScale(this Transform target, Vector3 endValue, float duration)
            => On(DOTween.To(() => target.localScale, x => target.localScale = x, endValue, duration), target);
        public static TweenerCore<Vector3> DOScale(this Transform target, float endValue, float duration)
            => target.DOScale(new Vector3(endValue, endValue, endValue), duration);
    }

    public static class TweenSettingsExtensions
    {
        /// <summary>
        /// This takes effect at any time here. DOTween ignores it once the tween has started.
        /// </summary>
        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion = true) where T : Tween { t.autoKill = autoKillOnCompletion; return t; }
        public static T SetTarget<T>(this T t, object target) where T : Tween { t.target = target; return t; }
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.easeType = ease; return t; }
    }

    public static class TweenExtensions
    {
        public static T Pause<T>(this T t) where T : Tween { t.Pause(); return t; }
        public static void PlayForward(this Tween t) => t.SetDirection(false);
        public static void PlayBackwards(this Tween t) => t.SetDirection(true);
        public static bool IsPlaying(this Tween t) => t.active && t.isPlaying;

        /// <summary>A coroutine yielding this waits until the tween completes or is killed.</summary>
        public static YieldInstruction WaitForCompletion(this Tween t) => new TweenWait(t);
    }
}
