// Stand-in for the tween engines inside HOTween and DOTween: one small shared core that both plug-in stand-ins drive.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Holoville.HOTween.Core
{
    /// <summary>
    /// One tween or sequence: a loop of Duration seconds played Loops times (-1 = forever).
    /// Advance moves it on by time; Finish jumps it to its end. Every ease is linear.
    /// </summary>
    internal abstract class TweenCore
    {
        internal float Duration;
        internal int Loops = 1;
        internal bool Yoyo;
        internal int Loop;
        internal float Time;
        internal bool Playing = true;
        internal bool Killed;
        internal bool IsComplete;
        internal bool Nested;
        internal object Target;
        internal object Owner;
        internal Action OnStart;
        internal Action OnComplete;

        private bool started;
        protected bool Fresh = true;

        internal bool IsAlive
        {
            get { return !Killed && !IsComplete; }
        }

        internal float FullDuration
        {
            get { return Loops < 0 ? float.PositiveInfinity : Duration * Loops; }
        }

        internal bool TargetGone
        {
            get
            {
                UnityEngine.Object o = Target as UnityEngine.Object;
                return !ReferenceEquals(o, null) && o == null;
            }
        }

        internal void Advance(float dt)
        {
            Run(dt, false);
        }

        internal void Finish()
        {
            Run(0f, true);
        }

        /// <summary>Moves a nested tween to the given time from its own start.</summary>
        internal void GotoFromParent(float position)
        {
            if (position >= FullDuration)
            {
                Finish();
                return;
            }
            float now = Loop * Duration + Time;
            Run(Math.Max(0f, position - now), false);
        }

        internal void Rewind()
        {
            Loop = 0;
            Time = 0f;
            IsComplete = false;
            Fresh = true;
        }

        private void Run(float dt, bool toEnd)
        {
            if (!IsAlive)
            {
                return;
            }
            if (!started)
            {
                started = true;
                OnStart?.Invoke();
                if (Killed)
                {
                    return;
                }
            }
            int last = Loops < 0 ? (toEnd ? Loop : int.MaxValue) : Loops - 1;
            for (int guard = 0; guard < 10000; guard++)
            {
                float to = toEnd ? Duration : Math.Min(Time + dt, Duration);
                dt -= to - Time;
                Render(Time, to, Fresh);
                Fresh = false;
                Time = to;
                if (Killed || Time < Duration)
                {
                    return;
                }
                if (Loop >= last)
                {
                    IsComplete = true;
                    OnComplete?.Invoke();
                    return;
                }
                Loop++;
                Time = 0f;
                Fresh = true;
                if (!toEnd && dt <= 0f)
                {
                    return;
                }
            }
        }

        /// <summary>Shows the loop's time span from..to; fresh means the loop has not been shown yet.</summary>
        protected abstract void Render(float from, float to, bool fresh);

        /// <summary>Stops nested tweens on the given target or id (sequences only).</summary>
        internal virtual void KillNested(Func<TweenCore, bool> match)
        {
        }
    }

    /// <summary>A tween of one or more values on a target.</summary>
    internal sealed class ValueTween : TweenCore
    {
        internal readonly List<Track> Tracks = new List<Track>();

        protected override void Render(float from, float to, bool fresh)
        {
            if (TargetGone)
            {
                Killed = true;
                return;
            }
            float f = Duration > 0f ? to / Duration : 1f;
            if (Yoyo && Loop % 2 == 1)
            {
                f = 1f - f;
            }
            foreach (Track track in Tracks)
            {
                track.Apply(f);
            }
        }
    }

    /// <summary>A timeline of nested tweens and callbacks.</summary>
    internal sealed class SequenceCore : TweenCore
    {
        private sealed class Item
        {
            internal float At;
            internal TweenCore Tween;
            internal Action Callback;
        }

        private readonly List<Item> items = new List<Item>();

        internal void Insert(float at, TweenCore tween, Action callback)
        {
            if (tween != null)
            {
                tween.Nested = true;
                tween.Playing = true;
                Duration = Math.Max(Duration, at + (tween.Loops < 0 ? tween.Duration : tween.FullDuration));
            }
            else
            {
                Duration = Math.Max(Duration, at);
            }
            int index = items.Count;
            while (index > 0 && items[index - 1].At > at)
            {
                index--;
            }
            items.Insert(index, new Item { At = at, Tween = tween, Callback = callback });
        }

        protected override void Render(float from, float to, bool fresh)
        {
            if (fresh && Loop > 0)
            {
                foreach (Item item in items)
                {
                    item.Tween?.Rewind();
                }
            }
            foreach (Item item in items.ToArray())
            {
                if (Killed)
                {
                    return;
                }
                if (item.At > to)
                {
                    continue;
                }
                if (item.Callback != null)
                {
                    if (item.At > from || (fresh && item.At >= from))
                    {
                        item.Callback();
                    }
                }
                else if (item.Tween.IsAlive)
                {
                    if (item.Tween.TargetGone)
                    {
                        item.Tween.Killed = true;
                        continue;
                    }
                    item.Tween.GotoFromParent(to - item.At);
                }
            }
        }

        internal override void KillNested(Func<TweenCore, bool> match)
        {
            foreach (Item item in items)
            {
                if (item.Tween == null)
                {
                    continue;
                }
                if (match(item.Tween))
                {
                    item.Tween.Killed = true;
                }
                item.Tween.KillNested(match);
            }
        }
    }

    /// <summary>
    /// One tweened value: read on the first frame it plays, then set to the eased point between
    /// the start and the end (or along a path of points).
    /// </summary>
    internal sealed class Track
    {
        private readonly Func<object> get;
        private readonly Action<object> set;
        private readonly object value;
        private readonly bool relative;
        private readonly bool euler;
        private readonly bool shortest;
        private readonly Vector3[] path;
        private object from;
        private object to;
        private Vector3[] points;
        private bool captured;

        /// <param name="euler">The value is a Quaternion, tweened through its Euler angles.</param>
        /// <param name="shortest">Euler targets are turned the short way (less than 180 degrees).</param>
        internal Track(Func<object> get, Action<object> set, object value, bool relative,
            bool euler = false, bool shortest = false, Vector3[] path = null)
        {
            this.get = get;
            this.set = set;
            this.value = euler && value is Quaternion q ? q.eulerAngles : value;
            this.relative = relative;
            this.euler = euler;
            this.shortest = shortest && !relative;
            this.path = path;
        }

        /// <summary>A track on a public field or property by name, or null if there is none.</summary>
        internal static Track ForMember(object target, string name, object value, bool relative)
        {
            const BindingFlags flags = BindingFlags.Public | BindingFlags.Instance;
            Type type = target.GetType();
            PropertyInfo property = type.GetProperty(name, flags);
            FieldInfo field = property == null ? type.GetField(name, flags) : null;
            if ((property == null || !property.CanRead || !property.CanWrite) && field == null)
            {
                Debug.LogWarning("HOTween: " + type.Name + " has no property or field " + name);
                return null;
            }
            Type memberType = property != null ? property.PropertyType : field.FieldType;
            Func<object> get = property != null
                ? () => property.GetValue(target)
                : (Func<object>)(() => field.GetValue(target));
            Action<object> set = property != null
                ? v => property.SetValue(target, v)
                : (Action<object>)(v => field.SetValue(target, v));

            if (value is Holoville.HOTween.Plugins.PlugQuaternion plugQ)
            {
                return new Track(get, set, plugQ.EndValue, plugQ.IsRelative, true, true);
            }
            if (value is Holoville.HOTween.Plugins.PlugVector3Path plugPath)
            {
                return new Track(get, set, null, false, path: plugPath.Points);
            }
            if (memberType == typeof(Quaternion))
            {
                return new Track(get, set, value, relative, true, true);
            }
            if (memberType == typeof(float) || memberType == typeof(int))
            {
                value = Convert.ChangeType(value, memberType);
            }
            return new Track(get, set, value, relative);
        }

        internal void Apply(float f)
        {
            if (!captured)
            {
                Capture();
            }
            if (points != null)
            {
                set(PointOnPath(f));
                return;
            }
            object v = TweenMath.Lerp(from, to, f);
            set(euler ? Quaternion.Euler(((Vector3)v).x, ((Vector3)v).y, ((Vector3)v).z) : v);
        }

        private void Capture()
        {
            captured = true;
            object current = get();
            if (euler)
            {
                current = ((Quaternion)current).eulerAngles;
            }
            from = current;
            if (path != null)
            {
                points = new Vector3[path.Length + 1];
                points[0] = (Vector3)current;
                Array.Copy(path, 0, points, 1, path.Length);
                return;
            }
            to = relative ? TweenMath.Add(current, value) : value;
            if (shortest)
            {
                Vector3 a = (Vector3)from;
                Vector3 b = (Vector3)to;
                to = new Vector3(a.x + TweenMath.DeltaAngle(a.x, b.x), a.y + TweenMath.DeltaAngle(a.y, b.y),
                    a.z + TweenMath.DeltaAngle(a.z, b.z));
            }
        }

        private Vector3 PointOnPath(float f)
        {
            float total = 0f;
            for (int i = 1; i < points.Length; i++)
            {
                total += TweenMath.Distance(points[i - 1], points[i]);
            }
            float left = f * total;
            for (int i = 1; i < points.Length; i++)
            {
                float length = TweenMath.Distance(points[i - 1], points[i]);
                if (left <= length && length > 0f)
                {
                    return (Vector3)TweenMath.Lerp(points[i - 1], points[i], left / length);
                }
                left -= length;
            }
            return points[points.Length - 1];
        }
    }

    /// <summary>Arithmetic on the value types the tweens move.</summary>
    internal static class TweenMath
    {
        internal static object Lerp(object a, object b, float t)
        {
            switch (a)
            {
                case float x:
                    return x + ((float)b - x) * t;
                case int x:
                    return (int)Math.Round(x + ((int)b - x) * t);
                case Vector2 x:
                    Vector2 y2 = (Vector2)b;
                    return new Vector2(x.x + (y2.x - x.x) * t, x.y + (y2.y - x.y) * t);
                case Vector3 x:
                    Vector3 y3 = (Vector3)b;
                    return new Vector3(x.x + (y3.x - x.x) * t, x.y + (y3.y - x.y) * t, x.z + (y3.z - x.z) * t);
                case Color x:
                    Color c = (Color)b;
                    return new Color(x.r + (c.r - x.r) * t, x.g + (c.g - x.g) * t, x.b + (c.b - x.b) * t,
                        x.a + (c.a - x.a) * t);
                default:
                    return t < 1f ? a : b;
            }
        }

        internal static object Add(object a, object b)
        {
            switch (a)
            {
                case float x:
                    return x + Convert.ToSingle(b);
                case int x:
                    return x + Convert.ToInt32(b);
                case Vector2 x:
                    Vector2 y2 = (Vector2)b;
                    return new Vector2(x.x + y2.x, x.y + y2.y);
                case Vector3 x:
                    Vector3 y3 = (Vector3)b;
                    return new Vector3(x.x + y3.x, x.y + y3.y, x.z + y3.z);
                case Color x:
                    Color c = (Color)b;
                    return new Color(x.r + c.r, x.g + c.g, x.b + c.b, x.a + c.a);
                default:
                    return b;
            }
        }

        /// <summary>The turn from a to b in degrees, between -180 and 180.</summary>
        internal static float DeltaAngle(float a, float b)
        {
            float d = (b - a) % 360f;
            if (d > 180f)
            {
                d -= 360f;
            }
            else if (d < -180f)
            {
                d += 360f;
            }
            return d;
        }

        internal static float Distance(Vector3 a, Vector3 b)
        {
            float dx = b.x - a.x;
            float dy = b.y - a.y;
            float dz = b.z - a.z;
            return (float)Math.Sqrt(dx * dx + dy * dy + dz * dz);
        }
    }

    /// <summary>
    /// The running top-level tweens of both plug-ins. Engine.Ticked advances them; Engine.Resetting
    /// drops them all.
    /// </summary>
    internal static class TweenRunner
    {
        private static readonly List<TweenCore> running = new List<TweenCore>();

        internal static void Add(TweenCore tween)
        {
            Engine.Ticked -= Tick;
            Engine.Ticked += Tick;
            Engine.Resetting -= Clear;
            Engine.Resetting += Clear;
            running.Add(tween);
        }

        /// <summary>The live top-level tweens that match, in the order they were made.</summary>
        internal static List<TweenCore> Find(Func<TweenCore, bool> match)
        {
            return running.FindAll(t => t.IsAlive && !t.Nested && match(t));
        }

        internal static int Complete(Func<TweenCore, bool> match)
        {
            List<TweenCore> found = Find(match);
            foreach (TweenCore tween in found)
            {
                tween.Finish();
            }
            return found.Count;
        }

        /// <summary>Kills matching tweens, and matching tweens nested in running sequences.</summary>
        internal static int Kill(Func<TweenCore, bool> match, bool complete)
        {
            List<TweenCore> found = Find(match);
            foreach (TweenCore tween in found)
            {
                if (complete)
                {
                    tween.Finish();
                }
                tween.Killed = true;
            }
            foreach (TweenCore tween in running.ToArray())
            {
                tween.KillNested(match);
            }
            return found.Count;
        }

        private static void Tick(float seconds)
        {
            foreach (TweenCore tween in running.ToArray())
            {
                if (!tween.IsAlive || tween.Nested || !tween.Playing)
                {
                    continue;
                }
                if (tween.TargetGone)
                {
                    tween.Killed = true;
                    continue;
                }
                try
                {
                    tween.Advance(seconds);
                }
                catch (Exception e)
                {
                    // As the engine does for scripts: the error is logged and the frame goes on.
                    Debug.LogError("Tween: " + e);
                }
            }
            running.RemoveAll(t => !t.IsAlive || t.Nested);
        }

        private static void Clear()
        {
            foreach (TweenCore tween in running)
            {
                tween.Killed = true;
            }
            running.Clear();
        }
    }
}
