// Stand-in for HOTween's Tweener: one tween made by HOTween.To.
using Holoville.HOTween.Core;

namespace Holoville.HOTween
{
    public class Tweener : ABSTweenComponent
    {
        internal Tweener(object target, float duration, TweenParms parms)
        {
            core = new TweenCore(this, target, duration) { Id = parms.IdValue, Loops = parms.LoopCount, Yoyo = parms.Yoyo, OnComplete = parms.CompleteCallback };
            foreach (var prop in parms.Props)
            {
                var track = Track.ForMember(target, prop.Name, prop.Value, prop.Relative);
                if (track != null)
                {
                    core.Tracks.Add(track);
                }
            }
        }
    }
}
