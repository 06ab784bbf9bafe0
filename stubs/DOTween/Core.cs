// Stand-in for DOTween's DG.Tweening.Core and Plugins.Options types: TweenerCore, its getter and setter delegates and option structs.
using Holoville.HOTween.Core;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T value);

    /// <summary>A tween of one value of type T1 (T2 is the end value's type).</summary>
    public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct
    {
        internal TweenerCore(object target, Track track, float duration)
        {
            ValueTween tween = new ValueTween();
            tween.Owner = this;
            tween.Target = target;
            tween.Duration = duration;
            tween.Tracks.Add(track);
            core = tween;
            this.target = target;
            TweenRunner.Add(tween);
        }
    }
}

namespace DG.Tweening.Plugins.Options
{
    public struct VectorOptions
    {
    }

    public struct ColorOptions
    {
    }

    public struct QuaternionOptions
    {
    }
}
