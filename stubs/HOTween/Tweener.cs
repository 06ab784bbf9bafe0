// Stand-in for HOTween's Tweener: one tween made by HOTween.To.
using Holoville.HOTween.Core;

namespace Holoville.HOTween
{
    public class Tweener : ABSTweenComponent
    {
        internal Tweener(object target, float duration, TweenParms parms)
        {
            ValueTween tween = new ValueTween();
            tween.Owner = this;
            tween.Target = target;
            tween.Duration = duration;
            tween.Loops = parms.LoopCount;
            tween.Yoyo = parms.LoopKind == LoopType.Yoyo;
            if (parms.CompleteCallback != null)
            {
                tween.OnComplete = () => parms.CompleteCallback();
            }
            foreach (TweenParms.PropEntry prop in parms.Props)
            {
                Track track = Track.ForMember(target, prop.Name, prop.Value, prop.Relative);
                if (track != null)
                {
                    tween.Tracks.Add(track);
                }
            }
            core = tween;
            id = parms.IdValue;
            intId = parms.IntIdValue;
            this.target = target;
        }

        public object target { get; private set; }
    }
}
