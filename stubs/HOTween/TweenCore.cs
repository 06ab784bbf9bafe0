// Stand-in for the tween engines inside HOTween and DOTween: one small shared core that both plug-in stand-ins drive.
using System;
using System.Collections.Generic;
using Holoville.HOTween.Core.Easing;
using UnityEngine;

namespace Holoville.HOTween.Core
{
    /// <summary>A tween of values (Tracks) or a sequence of tweens and callbacks: a loop of Duration seconds played Loops times (-1 = forever).</summary>
    internal sealed class TweenCore
    {
        private static readonly List<TweenCore> running = new List<TweenCore>();

        internal float Duration;
        internal int Loops = 1;
        internal bool Yoyo;
        internal bool Playing = true;
        internal bool Killed;
        internal bool Done;
        internal bool Nested;
        internal object Owner;
        internal object Target;
        internal object Id;
        internal Action OnStart;
        internal Action OnComplete;
        internal readonly List<Track> Tracks = new List<Track>();
        private readonly List<(float At, TweenCore Tween, Action Callback)> items = new List<(float, TweenCore, Action)>();
        private int loop;
        private float time;
        private bool started;
        private bool fresh = true;

        static TweenCore()
        {
            Engine.Ticked += Tick;
            Engine.Resetting += () =>
            {
                running.ForEach(t => t.Killed = true);
                running.Clear();
            };
        }

        internal TweenCore(object owner, object target = null, float duration = 0f)
        {
            Owner = owner;
            Target = target;
            Duration = duration;
            running.Add(this);
        }

        /// <summary>The live tweens of that plug-in with this target or id; nested ones (even finished, as a loop may replay them) when asked.</summary>
        internal static List<TweenCore> Find(Type kind, object targetOrId, bool nested)
        {
            var all = new List<TweenCore>();
            running.FindAll(t => !t.Nested).ForEach(t => t.Collect(all, nested));
            return all.FindAll(t => !t.Killed && (nested || !t.Done) && kind.IsInstanceOfType(t.Owner)
                && targetOrId != null && (targetOrId.Equals(t.Id) || targetOrId.Equals(t.Target)));
        }

        private void Collect(List<TweenCore> all, bool nested)
        {
            all.Add(this);
            if (nested)
            {
                items.ForEach(i => i.Tween?.Collect(all, true));
            }
        }

        internal void Insert(float at, TweenCore tween, Action callback)
        {
            if (tween != null)
            {
                tween.Nested = true;
            }
            Duration = Math.Max(Duration, at + (tween == null ? 0f : tween.Loops < 0 ? tween.Duration : tween.Duration * tween.Loops));
            items.Insert(items.FindLastIndex(i => i.At <= at) + 1, (at, tween, callback));
        }

        internal void Finish()
        {
            Run(0f, true);
        }

        /// <summary>Stops where it is, without OnComplete (with its nested tweens).</summary>
        internal void Kill()
        {
            Killed = true;
            items.ForEach(i => i.Tween?.Kill());
        }

        /// <summary>Moves to position; one within rounding of the end (a sequence's end less the tween's start) finishes.</summary>
        private void GoTo(float position)
        {
            if (Loops >= 0 && position >= Duration * Loops - 1e-4f)
            {
                Finish();
            }
            else
            {
                Run(Math.Max(0f, position - (loop * Duration + time)), false);
            }
        }

        private void Run(float dt, bool toEnd)
        {
            if (Killed || Done)
            {
                return;
            }
            if (Target is UnityEngine.Object o && o == null)
            {
                Killed = true;
                return;
            }
            if (!started)
            {
                started = true;
                OnStart?.Invoke();
            }
            for (int guard = 0; guard < 10000 && !Killed; guard++)
            {
                float to = toEnd ? Duration : Math.Min(time + dt, Duration);
                dt -= to - time;
                Render(time, to);
                fresh = false;
                time = to;
                if (Killed || time < Duration)
                {
                    return;
                }
                if (Loops >= 0 ? loop >= Loops - 1 : toEnd)
                {
                    Done = true;
                    OnComplete?.Invoke();
                    return;
                }
                loop++;
                time = 0f;
                fresh = true;
                if (!toEnd && dt <= 0f)
                {
                    return;
                }
            }
        }

        /// <summary>Shows the loop's span from..to: values at its end, callbacks inside it, nested tweens up to it.</summary>
        private void Render(float from, float to)
        {
            // Progress is always taken linearly here, whatever ease the tween was given, unlike
            // HOTween and DOTween, which pass the elapsed time through the chosen ease function
            // before the values are set.
            float f = Linear.EaseNone(to, 0f, 1f, Duration);
            foreach (Track track in Tracks)
            {
                track.Apply(Yoyo && loop % 2 == 1 ? 1f - f : f);
            }
            foreach (var item in items.ToArray())
            {
                if (Killed)
                {
                    return;
                }
                if (fresh && loop > 0 && item.Tween != null)
                {
                    item.Tween.loop = 0;
                    item.Tween.time = 0f;
                    item.Tween.Done = false;
                    item.Tween.fresh = true;
                }
                if (item.At > to)
                {
                    continue;
                }
                if (item.Callback != null && (fresh || item.At > from))
                {
                    item.Callback();
                }
                item.Tween?.GoTo(to - item.At);
            }
        }

        private static void Tick(float seconds)
        {
            foreach (TweenCore tween in running.ToArray())
            {
                try
                {
                    if (!tween.Nested && tween.Playing)
                    {
                        tween.Run(seconds, false);
                    }
                }
                catch (Exception e)
                {
                    Debug.LogError("Tween: " + e);
                }
            }
            running.RemoveAll(t => t.Killed || t.Done || t.Nested);
        }
    }

    /// <summary>One value, moved from where it is when it first plays to the end value (or by it, or along a path of points).</summary>
    internal sealed class Track
    {
        private readonly Func<object> get;
        private readonly Action<object> set;
        private readonly Type type;
        private readonly float[] end;
        private readonly bool relative;
        private readonly Vector3[] path;
        private float[] from;

        internal Track(Func<object> get, Action<object> set, Type type, object end, bool relative = false, Vector3[] path = null)
        {
            this.get = get;
            this.set = set;
            this.type = type;
            this.end = path == null ? Parts(end) : null;
            this.relative = relative;
            this.path = path;
        }

        /// <summary>A track on the target's public property or field of that name (a PlugQuaternion or PlugVector3Path value too), or null.</summary>
        internal static Track ForMember(object target, string name, object value, bool relative)
        {
            var property = target.GetType().GetProperty(name);
            var field = target.GetType().GetField(name);
            if (property == null && field == null)
            {
                Debug.LogWarning("HOTween: " + target.GetType().Name + " has no property or field " + name);
                return null;
            }
            Action<object> set = v =>
            {
                if (property != null)
                {
                    property.SetValue(target, v);
                }
                else
                {
                    field.SetValue(target, v);
                }
            };
            var plug = value as Plugins.PlugQuaternion;
            return new Track(() => property != null ? property.GetValue(target) : field.GetValue(target), set, property?.PropertyType ?? field.FieldType,
                plug != null ? plug.EndValue : value, plug?.IsRelative ?? relative, (value as Plugins.PlugVector3Path)?.Points);
        }

        /// <summary>Sets the value at the fraction f (0..1) of the way; a path is walked one segment per equal share of time.</summary>
        internal void Apply(float f)
        {
            from = from ?? Parts(get());
            var now = new float[from.Length];
            if (path != null)
            {
                float at = f * path.Length;
                int i = Math.Min((int)at, path.Length - 1);
                Vector3 a = i == 0 ? new Vector3(from[0], from[1], from[2]) : path[i - 1];
                Vector3 p = a + (path[i] - a) * (at - i);
                now = Parts(p);
            }
            else
            {
                for (int i = 0; i < now.Length; i++)
                {
                    now[i] = from[i] + (relative ? end[i] : end[i] - from[i]) * f;
                }
            }
            set(type == typeof(Vector2) ? new Vector2(now[0], now[1])
                : type == typeof(Vector3) ? new Vector3(now[0], now[1], now[2])
                : type == typeof(Quaternion) ? Quaternion.Euler(now[0], now[1], now[2])
                : type == typeof(Color) ? new Color(now[0], now[1], now[2], now[3])
                : Convert.ChangeType(now[0], type));
        }

        /// <summary>A rotation as its Euler angles.</summary>
        private static float[] Parts(object v)
        {
            switch (v)
            {
                case Vector2 a:
                    return new[] { a.x, a.y };
                case Vector3 a:
                    return new[] { a.x, a.y, a.z };
                case Quaternion q:
                    return Parts(q.eulerAngles);
                case Color c:
                    return new[] { c.r, c.g, c.b, c.a };
                default:
                    return new[] { Convert.ToSingle(v) };
            }
        }
    }
}
