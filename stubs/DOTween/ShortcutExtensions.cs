// Stand-in for DOTween's Transform shortcuts and tween settings (SetEase, SetId, SetLoops, OnComplete).
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using Holoville.HOTween.Core;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMove(this Transform target, Vector3 endValue,
            float duration, bool snapping = false)
        {
            Track track = new Track(() => target.position, v => target.position = (Vector3)v, endValue, false);
            return new TweenerCore<Vector3, Vector3, VectorOptions>(target, track, duration);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMoveY(this Transform target, float endValue,
            float duration, bool snapping = false)
        {
            Track track = new Track(() => target.localPosition.y, v =>
            {
                Vector3 position = target.localPosition;
                position.y = (float)v;
                target.localPosition = position;
            }, endValue, false);
            return new TweenerCore<Vector3, Vector3, VectorOptions>(target, track, duration);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, Vector3 endValue,
            float duration)
        {
            Track track = new Track(() => target.localScale, v => target.localScale = (Vector3)v, endValue, false);
            return new TweenerCore<Vector3, Vector3, VectorOptions>(target, track, duration);
        }

        /// <summary>Turns the local rotation to (or, in the Add modes, by) the Euler angles.</summary>
        public static TweenerCore<Quaternion, Vector3, QuaternionOptions> DOLocalRotate(this Transform target,
            Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            bool relative = mode == RotateMode.LocalAxisAdd || mode == RotateMode.WorldAxisAdd;
            Track track = new Track(() => target.localRotation, v => target.localRotation = (Quaternion)v, endValue,
                relative, true, mode == RotateMode.Fast);
            return new TweenerCore<Quaternion, Vector3, QuaternionOptions>(target, track, duration);
        }
    }

    public static class TweenSettingsExtensions
    {
        /// <summary>Kept for the callers; every ease plays as linear.</summary>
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

        public static T OnComplete<T>(this T tween, TweenCallback action) where T : Tween
        {
            tween.core.OnComplete = action == null ? null : () => action();
            return tween;
        }
    }
}
