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
            return new Tweener(target, new Track(() => target.position, v => target.position = (Vector3)v, typeof(Vector3), endValue), duration);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return new Tweener(target, new Track(() => target.localPosition.y, v =>
            {
                Vector3 position = target.localPosition;
                position.y = (float)v;
                target.localPosition = position;
            }, typeof(float), endValue), duration);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(target, new Track(() => target.localScale, v => target.localScale = (Vector3)v, typeof(Vector3), endValue), duration);
        }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode)
        {
            return new Tweener(target, new Track(() => target.localRotation, v => target.localRotation = (Quaternion)v, typeof(Quaternion), endValue), duration);
        }
    }

    public static class TweenSettingsExtensions
    {
        /// <summary>Every ease plays as linear.</summary>
        public static T SetEase<T>(this T tween, Ease ease) where T : Tween
        {
            return tween;
        }

        public static T SetId<T>(this T tween, object id) where T : Tween
        {
            tween.id = id;
            return tween;
        }

        /// <summary>Plays it the given number of times; -1 = forever. Sequences play Yoyo as Restart.</summary>
        public static T SetLoops<T>(this T tween, int loops, LoopType loopType = LoopType.Restart) where T : Tween
        {
            tween.core.Loops = loops;
            tween.core.Yoyo = loopType == LoopType.Yoyo;
            return tween;
        }

        public static T OnComplete<T>(this T tween, Action action) where T : Tween
        {
            tween.core.OnComplete = action;
            return tween;
        }
    }
}
