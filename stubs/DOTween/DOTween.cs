// Stand-in for DOTween's DOTween class: Sequence, To, Kill, Complete and IsTweening over the running tweens.
using DG.Tweening.Core;
using Holoville.HOTween.Core;

namespace DG.Tweening
{
    public static class DOTween
    {
        /// <summary>An empty sequence; it plays at once, so add to it in the same frame.</summary>
        public static Sequence Sequence()
        {
            return new Sequence();
        }

        public static Tweener To<T>(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration)
        {
            return new Tweener(null, new Track(() => getter(), v => setter((T)v), typeof(T), endValue), duration);
        }

        /// <summary>Stops the running tweens with this id or target where they are (nested ones too).</summary>
        public static int Kill(object targetOrId)
        {
            var found = TweenCore.Find(typeof(Tween), targetOrId, true);
            found.ForEach(t => t.Kill());
            return found.Count;
        }

        /// <summary>Jumps the running tweens with this id or target to their end and runs their OnComplete.</summary>
        public static int Complete(object targetOrId)
        {
            var found = TweenCore.Find(typeof(Tween), targetOrId, false);
            found.ForEach(t => t.Finish());
            return found.Count;
        }

        /// <summary>Whether a tween with this id or target is running (playing or paused).</summary>
        public static bool IsTweening(object targetOrId)
        {
            return TweenCore.Find(typeof(Tween), targetOrId, false).Count > 0;
        }
    }
}
