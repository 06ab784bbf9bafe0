// Stand-in for DOTween's Transform shortcuts and tween settings (SetEase, SetId, SetLoops, OnComplete).
using System;
using Holoville.HOTween.Core;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return Make(target, () => target.position, v => target.position = (Vector3)v, endValue, duration);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return Make(target, () => target.localPosition.y, v => target.localPosition = new Vector3(target.localPosition.x, (float)v, target.localPosition.z), endValue, duration);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return Make(target, () => target.localScale, v => target.localScale = (Vector3)v, endValue, duration);
        }

        /// <summary>Turns the local rotation the full way to the Euler angles.</summary>
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode)
        {
            return Make(target, () => target.localRotation, v => target.localRotation = (Quaternion)v, endValue, duration);
        }

        private static Tweener Make(Transform target, Func<object> get, Action<object> set, object endValue, float duration)
        {
            return new Tweener(target, new Track(get, set, get().GetType(), endValue), duration);
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T tween, Ease ease) where T : Tween
        {
            // The ease argument is dropped in this stub, so every tween runs linearly, unlike
            // DOTween, which shapes the tween's progress with the chosen ease curve.
            return tween;
        }

        public static T SetId<T>(this T tween, object id) where T : Tween
        {
            tween.id = id;
            return tween;
        }

        /// <summary>Plays it the given number of times from the start; -1 = forever.</summary>
        public static T SetLoops<T>(this T tween, int loops) where T : Tween
        {
            tween.core.Loops = loops;
            return tween;
        }

        public static T OnComplete<T>(this T tween, Action action) where T : Tween
        {
            tween.core.OnComplete = action;
            return tween;
        }
    }
}
