// Stand-in for HOTween's PlugQuaternion and PlugVector3Path plug-ins: the end value they carry, read by the tween core.
using UnityEngine;

namespace Holoville.HOTween.Plugins
{
    /// <summary>Turns a Quaternion property to (or by) the given Euler angles.</summary>
    public class PlugQuaternion
    {
        internal readonly Vector3 EndValue;
        internal readonly bool IsRelative;

        public PlugQuaternion(Vector3 endValue, EaseType easeType, bool isRelative)
        {
            EndValue = endValue;
            IsRelative = isRelative;
        }
    }

    /// <summary>Moves a Vector3 property from where it is through the points, in straight segments.</summary>
    public class PlugVector3Path
    {
        internal readonly Vector3[] Points;

        public PlugVector3Path(Vector3[] path, PathType pathType)
        {
            Points = (Vector3[])path.Clone();
        }
    }
}
