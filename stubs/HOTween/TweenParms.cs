// Stand-in for HOTween's TweenParms and SequenceParms: the settings a tween or sequence is made with.
using System;
using System.Collections.Generic;

namespace Holoville.HOTween
{
    public class TweenParms
    {
        internal readonly List<(string Name, object Value, bool Relative)> Props = new List<(string, object, bool)>();
        internal object IdValue;
        internal int LoopCount = 1;
        internal bool Yoyo;
        internal Action CompleteCallback;

        /// <summary>A property or field to tween to (or by) the value, or a PlugQuaternion / PlugVector3Path.</summary>
        public TweenParms Prop(string propName, object endValue, bool isRelative = false)
        {
            Props.Add((propName, endValue, isRelative));
            return this;
        }

        public TweenParms Id(string id)
        {
            IdValue = id;
            return this;
        }

        public TweenParms IntId(int intId)
        {
            IdValue = intId;
            return this;
        }

        public TweenParms Ease(EaseType easeType, float amplitude = 0f, float period = 0f)
        {
            return this;
        }

        /// <summary>Plays the tween the given number of times; -1 = forever.</summary>
        public TweenParms Loops(int loops, LoopType loopType)
        {
            LoopCount = loops;
            Yoyo = loopType == LoopType.Yoyo;
            return this;
        }

        public TweenParms OnComplete(Action callback)
        {
            CompleteCallback = callback;
            return this;
        }
    }

    public class SequenceParms
    {
        internal object IdValue;
        internal Action StartCallback;
        internal Action CompleteCallback;

        public SequenceParms IntId(int intId)
        {
            IdValue = intId;
            return this;
        }

        public SequenceParms OnStart(Action callback)
        {
            StartCallback = callback;
            return this;
        }

        public SequenceParms OnComplete(Action callback)
        {
            CompleteCallback = callback;
            return this;
        }
    }
}
