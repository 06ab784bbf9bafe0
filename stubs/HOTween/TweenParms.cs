// Stand-in for HOTween's TweenParms and SequenceParms: the settings a tween or sequence is made with.
using System.Collections.Generic;
using Holoville.HOTween.Core;

namespace Holoville.HOTween
{
    public class TweenParms
    {
        internal struct PropEntry
        {
            internal string Name;
            internal object Value;
            internal bool Relative;
        }

        internal readonly List<PropEntry> Props = new List<PropEntry>();
        internal string IdValue;
        internal int IntIdValue = -1;
        internal int LoopCount = 1;
        internal LoopType LoopKind = LoopType.Restart;
        internal TweenDelegate.TweenCallback CompleteCallback;

        /// <summary>A property or field to tween to the value (or a PlugQuaternion / PlugVector3Path).</summary>
        public TweenParms Prop(string propName, object endValue)
        {
            return Prop(propName, endValue, false);
        }

        public TweenParms Prop(string propName, object endValue, bool isRelative)
        {
            Props.Add(new PropEntry { Name = propName, Value = endValue, Relative = isRelative });
            return this;
        }

        public TweenParms Id(string id)
        {
            IdValue = id;
            return this;
        }

        public TweenParms IntId(int intId)
        {
            IntIdValue = intId;
            return this;
        }

        /// <summary>Kept for the callers; every ease plays as linear.</summary>
        public TweenParms Ease(EaseType easeType)
        {
            return this;
        }

        public TweenParms Ease(EaseType easeType, float amplitude, float period)
        {
            return this;
        }

        /// <summary>Plays the tween the given number of times; -1 = forever.</summary>
        public TweenParms Loops(int loops)
        {
            return Loops(loops, LoopType.Restart);
        }

        public TweenParms Loops(int loops, LoopType loopType)
        {
            LoopCount = loops;
            LoopKind = loopType;
            return this;
        }

        public TweenParms OnComplete(TweenDelegate.TweenCallback callback)
        {
            CompleteCallback = callback;
            return this;
        }
    }

    public class SequenceParms
    {
        internal string IdValue;
        internal int IntIdValue = -1;
        internal int LoopCount = 1;
        internal LoopType LoopKind = LoopType.Restart;
        internal TweenDelegate.TweenCallback StartCallback;
        internal TweenDelegate.TweenCallback CompleteCallback;

        public SequenceParms Id(string id)
        {
            IdValue = id;
            return this;
        }

        public SequenceParms IntId(int intId)
        {
            IntIdValue = intId;
            return this;
        }

        /// <summary>Plays the sequence the given number of times; -1 = forever. Yoyo plays as Restart.</summary>
        public SequenceParms Loops(int loops)
        {
            return Loops(loops, LoopType.Restart);
        }

        public SequenceParms Loops(int loops, LoopType loopType)
        {
            LoopCount = loops;
            LoopKind = loopType;
            return this;
        }

        public SequenceParms OnStart(TweenDelegate.TweenCallback callback)
        {
            StartCallback = callback;
            return this;
        }

        public SequenceParms OnComplete(TweenDelegate.TweenCallback callback)
        {
            CompleteCallback = callback;
            return this;
        }
    }
}
