// Stand-in for DOTween's Tween, Tweener and Sequence classes: tweens that play as soon as they are made.
using Holoville.HOTween.Core;

namespace DG.Tweening
{
    public abstract class Tween
    {
        internal TweenCore core;

        /// <summary>Any object (an int, a string) that DOTween.Kill, Complete and IsTweening find it by.</summary>
        public object id;

        /// <summary>The object it moves (set by the shortcut methods), found by DOTween.Kill too.</summary>
        public object target;

        public Tween Play()
        {
            core.Playing = true;
            return this;
        }

        public Tween Pause()
        {
            core.Playing = false;
            return this;
        }

        /// <summary>Stops it where it is; with complete = true it jumps to the end and runs OnComplete first.</summary>
        public void Kill(bool complete = false)
        {
            if (complete)
            {
                core.Finish();
            }
            core.Killed = true;
        }

        public void Complete()
        {
            core.Finish();
        }
    }

    public class Tweener : Tween
    {
    }

    public sealed class Sequence : Tween
    {
        private readonly SequenceCore sequence;

        internal Sequence()
        {
            sequence = new SequenceCore();
            sequence.Owner = this;
            core = sequence;
            TweenRunner.Add(sequence);
        }

        /// <summary>Places the tween at the end of the sequence.</summary>
        public Sequence Append(Tween tween)
        {
            return Insert(sequence.Duration, tween);
        }

        public Sequence Insert(float atPosition, Tween tween)
        {
            sequence.Insert(atPosition, tween.core, null);
            return this;
        }

        public Sequence AppendInterval(float interval)
        {
            sequence.Duration += interval;
            return this;
        }

        public Sequence AppendCallback(TweenCallback callback)
        {
            return InsertCallback(sequence.Duration, callback);
        }

        public Sequence InsertCallback(float atPosition, TweenCallback callback)
        {
            sequence.Insert(atPosition, null, () => callback());
            return this;
        }
    }
}
