// Stand-in for DOTween's Tween, Tweener and Sequence classes: tweens that play as soon as they are made.
using System;
using Holoville.HOTween.Core;

namespace DG.Tweening
{
    public abstract class Tween
    {
        internal TweenCore core;

        /// <summary>Any object (an int, a string) that DOTween.Kill, Complete and IsTweening find it by.</summary>
        public object id
        {
            get { return core.Id; }
            set { core.Id = value; }
        }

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
    }

    public class Tweener : Tween
    {
        internal Tweener(object target, Track track, float duration)
        {
            core = new TweenCore(this, target, duration);
            core.Tracks.Add(track);
        }
    }

    public sealed class Sequence : Tween
    {
        internal Sequence()
        {
            core = new TweenCore(this);
        }

        public Sequence Append(Tween tween)
        {
            return Insert(core.Duration, tween);
        }

        public Sequence Insert(float atPosition, Tween tween)
        {
            core.Insert(atPosition, tween.core, null);
            return this;
        }

        public Sequence AppendInterval(float interval)
        {
            core.Duration += interval;
            return this;
        }

        public Sequence InsertCallback(float atPosition, Action callback)
        {
            core.Insert(atPosition, null, callback);
            return this;
        }
    }
}
