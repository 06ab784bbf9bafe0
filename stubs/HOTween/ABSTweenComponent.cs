// Stand-in for HOTween's ABSTweenComponent: the shared face of Tweener and Sequence.
namespace Holoville.HOTween.Core
{
    public abstract class ABSTweenComponent
    {
        internal TweenCore core;

        public void Play()
        {
            core.Playing = true;
        }

        /// <summary>Stops where it is, without OnComplete.</summary>
        public void Kill()
        {
            core.Kill();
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
