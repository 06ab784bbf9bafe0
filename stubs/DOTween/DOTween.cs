// Stand-in for DOTween's DOTween class: Sequence, To, Kill, Complete and IsTweening over the running tweens.
using System;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using Holoville.HOTween.Core;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        /// <summary>An empty sequence; it plays at once, so add to it in the same frame.</summary>
        public static Sequence Sequence()
        {
            return new Sequence();
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> To(DOGetter<Vector3> getter,
            DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            return new TweenerCore<Vector3, Vector3, VectorOptions>(null, Track<Vector3>(getter, setter, endValue),
                duration);
        }

        public static TweenerCore<Color, Color, ColorOptions> To(DOGetter<Color> getter, DOSetter<Color> setter,
            Color endValue, float duration)
        {
            return new TweenerCore<Color, Color, ColorOptions>(null, Track<Color>(getter, setter, endValue), duration);
        }

        /// <summary>Stops the running tweens with this id or target where they are (nested ones too).</summary>
        public static int Kill(object targetOrId, bool complete = false)
        {
            return TweenRunner.Kill(Match(targetOrId), complete);
        }

        /// <summary>Jumps the running tweens with this id or target to their end and runs their OnComplete.</summary>
        public static int Complete(object targetOrId)
        {
            return TweenRunner.Complete(Match(targetOrId));
        }

        /// <summary>Whether a tween with this id or target is running (playing or paused).</summary>
        public static bool IsTweening(object targetOrId)
        {
            return TweenRunner.Find(Match(targetOrId)).Count > 0;
        }

        private static Track Track<T>(DOGetter<T> getter, DOSetter<T> setter, T endValue)
        {
            return new Track(() => getter(), v => setter((T)v), endValue, false);
        }

        private static Func<TweenCore, bool> Match(object targetOrId)
        {
            return t => t.Owner is Tween tween && targetOrId != null
                && (targetOrId.Equals(tween.id) || targetOrId.Equals(tween.target));
        }
    }
}
