// Stand-in for HOTween's HOTween class: To, Complete and Kill over the running tweens.
using System;
using Holoville.HOTween.Core;

namespace Holoville.HOTween
{
    public static class HOTween
    {
        /// <summary>Tweens the target's public properties or fields named in parms; plays at once.</summary>
        public static Tweener To(object target, float duration, TweenParms parms)
        {
            Tweener tweener = new Tweener(target, duration, parms);
            TweenRunner.Add(tweener.core);
            return tweener;
        }

        /// <summary>Jumps the running tweens and sequences on the target to their end and runs their OnComplete.</summary>
        public static int Complete(object target)
        {
            return TweenRunner.Complete(ByTarget(target));
        }

        public static int Complete(string id)
        {
            return TweenRunner.Complete(ById(id));
        }

        public static int Complete(int intId)
        {
            return TweenRunner.Complete(ByIntId(intId));
        }

        /// <summary>Stops the tweens on the target where they are, without OnComplete (nested ones too).</summary>
        public static int Kill(object target)
        {
            return TweenRunner.Kill(ByTarget(target), false);
        }

        public static int Kill(string id)
        {
            return TweenRunner.Kill(ById(id), false);
        }

        public static int Kill(int intId)
        {
            return TweenRunner.Kill(ByIntId(intId), false);
        }

        private static Func<TweenCore, bool> ByTarget(object target)
        {
            return t => t.Owner is ABSTweenComponent && t.Target != null && t.Target.Equals(target);
        }

        private static Func<TweenCore, bool> ById(string id)
        {
            return t => t.Owner is ABSTweenComponent c && c.id != null && c.id == id;
        }

        private static Func<TweenCore, bool> ByIntId(int intId)
        {
            return t => t.Owner is ABSTweenComponent c && c.intId == intId && intId != -1;
        }
    }
}
