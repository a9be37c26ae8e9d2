// Stand-in for DOTween's extension methods: shortcuts on Transform, Material and UI, tween settings and tween control.
using DG.Tweening.Core;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        static T On<T>(T tween, object target) where T : Tween
        {
            tween.target = target;
            return tween;
        }

        public static TweenerCore<Vector3> DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
            => On(DOTween.To(() => target.position, x => target.position = x, endValue, duration), target);
        public static TweenerCore<float> DOMoveX(this Transform target, float endValue, float duration, bool snapping = false)
            => On(DOTween.To(() => target.position.x, x => { var p = target.position; p.x = x; target.position = p; }, endValue, duration), target);
        public static TweenerCore<float> DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
            => On(DOTween.To(() => target.position.y, y => { var p = target.position; p.y = y; target.position = p; }, endValue, duration), target);
        public static TweenerCore<float> DOMoveZ(this Transform target, float endValue, float duration, bool snapping = false)
            => On(DOTween.To(() => target.position.z, z => { var p = target.position; p.z = z; target.position = p; }, endValue, duration), target);

        public static TweenerCore<Vector3> DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
            => On(DOTween.To(() => target.localPosition, x => target.localPosition = x, endValue, duration), target);
        public static TweenerCore<float> DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
            => On(DOTween.To(() => target.localPosition.x, x => { var p = target.localPosition; p.x = x; target.localPosition = p; }, endValue, duration), target);
        public static TweenerCore<float> DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
            => On(DOTween.To(() => target.localPosition.y, y => { var p = target.localPosition; p.y = y; target.localPosition = p; }, endValue, duration), target);
        public static TweenerCore<float> DOLocalMoveZ(this Transform target, float endValue, float duration, bool snapping = false)
            => On(DOTween.To(() => target.localPosition.z, z => { var p = target.localPosition; p.z = z; target.localPosition = p; }, endValue, duration), target);

        public static TweenerCore<Vector3> DOScale(this Transform target, Vector3 endValue, float duration)
            => On(DOTween.To(() => target.localScale, x => target.localScale = x, endValue, duration), target);
        public static TweenerCore<Vector3> DOScale(this Transform target, float endValue, float duration)
            => target.DOScale(new Vector3(endValue, endValue, endValue), duration);

        /// <summary>Fast turns the shortest way; the other modes run through the Euler angles.</summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
            => mode == RotateMode.Fast
                ? On(DOTween.To(() => target.rotation, x => target.rotation = x, Quaternion.Euler(endValue), duration), target)
                : (Tweener)On(DOTween.To(() => target.eulerAngles, x => target.eulerAngles = x, endValue, duration), target);
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
            => mode == RotateMode.Fast
                ? On(DOTween.To(() => target.localRotation, x => target.localRotation = x, Quaternion.Euler(endValue), duration), target)
                : (Tweener)On(DOTween.To(() => target.localEulerAngles, x => target.localEulerAngles = x, endValue, duration), target);

        public static TweenerCore<Vector2> DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
            => On(DOTween.To(() => target.anchoredPosition, x => target.anchoredPosition = x, endValue, duration), target);

        public static TweenerCore<Color> DOColor(this Material target, Color endValue, float duration)
            => On(DOTween.To(() => target.color, x => target.color = x, endValue, duration), target);
        public static TweenerCore<float> DOFade(this Material target, float endValue, float duration)
            => On(DOTween.To(() => target.color.a, a => { var c = target.color; c.a = a; target.color = c; }, endValue, duration), target);

        public static TweenerCore<Color> DOColor(this Graphic target, Color endValue, float duration)
            => On(DOTween.To(() => target.color, x => target.color = x, endValue, duration), target);
        public static TweenerCore<float> DOFade(this Graphic target, float endValue, float duration)
            => On(DOTween.To(() => target.color.a, a => { var c = target.color; c.a = a; target.color = c; }, endValue, duration), target);
        public static TweenerCore<float> DOFade(this CanvasGroup target, float endValue, float duration)
            => On(DOTween.To(() => target.alpha, x => target.alpha = x, endValue, duration), target);
    }

    public static class TweenSettingsExtensions
    {
        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion = true) where T : Tween { t.autoKill = autoKillOnCompletion; return t; }
        public static T SetId<T>(this T t, object id) where T : Tween { t.id = id; return t; }
        public static T SetTarget<T>(this T t, object target) where T : Tween { t.target = target; return t; }
        public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops == 0 ? 1 : loops; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { t.loopType = loopType; return t.SetLoops(loops); }
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.easeType = ease; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.isIndependentUpdate = isIndependentUpdate; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { t.onUpdate = action; return t; }
        public static T OnKill<T>(this T t, TweenCallback action) where T : Tween { t.onKill = action; return t; }
        public static T OnPlay<T>(this T t, TweenCallback action) where T : Tween { t.onPlay = action; return t; }
        public static T OnRewind<T>(this T t, TweenCallback action) where T : Tween { t.onRewind = action; return t; }
    }

    public static class TweenExtensions
    {
        public static T Play<T>(this T t) where T : Tween { t.Play(); return t; }
        public static T Pause<T>(this T t) where T : Tween { t.Pause(); return t; }
        public static void PlayForward(this Tween t) => t.SetDirection(false);
        public static void PlayBackwards(this Tween t) => t.SetDirection(true);
        public static void Restart(this Tween t, bool includeDelay = true)
        {
            t.Rewind(includeDelay);
            t.SetDirection(false);
        }
        public static void Rewind(this Tween t, bool includeDelay = true) => t.Rewind(includeDelay);
        public static void Complete(this Tween t) => t.Complete();
        public static void Kill(this Tween t, bool complete = false) => t.Kill(complete);
        public static bool IsActive(this Tween t) => t.active;
        public static bool IsPlaying(this Tween t) => t.active && t.isPlaying;
        public static bool IsComplete(this Tween t) => t.isComplete;

        /// <summary>A coroutine yielding this waits until the tween completes or is killed.</summary>
        public static YieldInstruction WaitForCompletion(this Tween t) => new TweenWait(t);
    }
}
