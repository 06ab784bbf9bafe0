// Stand-in for HOTween's Sequence: a timeline of tweens and callbacks that plays on Play().
using Holoville.HOTween.Core;

namespace Holoville.HOTween
{
    public class Sequence : ABSTweenComponent
    {
        private readonly SequenceCore sequence;

        public Sequence()
            : this(new SequenceParms())
        {
        }

        public Sequence(SequenceParms parms)
        {
            sequence = new SequenceCore();
            sequence.Owner = this;
            sequence.Playing = false;
            sequence.Loops = parms.LoopCount;
            if (parms.StartCallback != null)
            {
                sequence.OnStart = () => parms.StartCallback();
            }
            if (parms.CompleteCallback != null)
            {
                sequence.OnComplete = () => parms.CompleteCallback();
            }
            core = sequence;
            id = parms.IdValue;
            intId = parms.IntIdValue;
            TweenRunner.Add(sequence);
        }

        /// <summary>Places the tween at the given time; returns the sequence's new length.</summary>
        public float Insert(float time, ABSTweenComponent tween)
        {
            sequence.Insert(time, tween.core, null);
            return sequence.Duration;
        }

        /// <summary>Places the tween at the end of the sequence.</summary>
        public float Append(ABSTweenComponent tween)
        {
            return Insert(sequence.Duration, tween);
        }

        public float AppendInterval(float interval)
        {
            sequence.Duration += interval;
            return sequence.Duration;
        }

        /// <summary>Runs the callback at the end of the sequence as it is now.</summary>
        public void AppendCallback(TweenDelegate.TweenCallback callback)
        {
            sequence.Insert(sequence.Duration, null, () => callback());
        }
    }
}
