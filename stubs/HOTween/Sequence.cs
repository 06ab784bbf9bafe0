// Stand-in for HOTween's Sequence: a timeline of tweens and callbacks that plays on Play().
using System;
using Holoville.HOTween.Core;

namespace Holoville.HOTween
{
    public class Sequence : ABSTweenComponent
    {
        public Sequence()
            : this(new SequenceParms())
        {
        }

        public Sequence(SequenceParms parms)
        {
            core = new TweenCore(this) { Playing = false, Id = parms.IdValue, OnStart = parms.StartCallback, OnComplete = parms.CompleteCallback };
        }

        /// <summary>Places the tween at the given time; returns the sequence's new length.</summary>
        public float Insert(float time, ABSTweenComponent tween)
        {
            core.Insert(time, tween.core, null);
            return core.Duration;
        }

        public float Append(ABSTweenComponent tween)
        {
            return Insert(core.Duration, tween);
        }

        public float AppendInterval(float interval)
        {
            return core.Duration += interval;
        }

        /// <summary>Runs the callback at the end of the sequence as it is now.</summary>
        public void AppendCallback(Action callback)
        {
            core.Insert(core.Duration, null, callback);
        }
    }
}
