// Stand-in for HOTween's ABSTweenComponent and TweenDelegate: the shared face of Tweener and Sequence.
namespace Holoville.HOTween.Core
{
    public class TweenDelegate
    {
        public delegate void TweenCallback();
    }

    public abstract class ABSTweenComponent
    {
        internal TweenCore core;

        /// <summary>The string id given by TweenParms.Id or SequenceParms.Id.</summary>
        public string id { get; set; }

        /// <summary>The int id given by TweenParms.IntId or SequenceParms.IntId (-1 = none).</summary>
        public int intId { get; set; } = -1;

        public bool isComplete
        {
            get { return core.IsComplete; }
        }

        public void Play()
        {
            core.Playing = true;
        }

        public void Pause()
        {
            core.Playing = false;
        }

        /// <summary>Jumps to the end and runs OnComplete.</summary>
        public void Complete()
        {
            core.Finish();
        }

        /// <summary>Stops where it is, without OnComplete.</summary>
        public void Kill()
        {
            core.Killed = true;
        }
    }
}

namespace Holoville.HOTween.Core.Easing
{
    /// <summary>The one ease every EaseType plays as.</summary>
    public static class Linear
    {
        public static float EaseNone(float time, float startValue, float changeValue, float duration)
        {
            return duration > 0f ? startValue + changeValue * time / duration : startValue + changeValue;
        }
    }
}
