// Stand-in for HOTween's HOTween class: To, Complete and Kill over the running tweens.
using Holoville.HOTween.Core;

namespace Holoville.HOTween
{
    public static class HOTween
    {
        /// <summary>Tweens the target's public properties or fields named in parms; plays at once.</summary>
        public static Tweener To(object target, float duration, TweenParms parms)
        {
            return new Tweener(target, duration, parms);
        }

        /// <summary>Jumps the running tweens and sequences with this target, id or int id to their end and runs their OnComplete.</summary>
        public static int Complete(object targetOrId)
        {
            var found = TweenCore.Find(typeof(ABSTweenComponent), targetOrId, false);
            found.ForEach(t => t.Finish());
            return found.Count;
        }

        /// <summary>Stops the tweens on the target where they are, without OnComplete (nested ones too).</summary>
        public static int Kill(object target)
        {
            var found = TweenCore.Find(typeof(ABSTweenComponent), target, true);
            found.ForEach(t => t.Kill());
            return found.Count;
        }
    }
}
