// Stand-in for DOTween's DG.Tweening.Core and Plugins.Options namespaces: the getter and setter delegates of DOTween.To.
namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T value);
}

namespace DG.Tweening.Plugins.Options
{
    /// <summary>So that the namespace exists.</summary>
    public struct VectorOptions
    {
    }
}
