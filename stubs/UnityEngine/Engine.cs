// Stand-in for the Unity engine (UnityEngine): the frame loop (Engine.Step/Run/Reset), messages called by name, Invoke, coroutines and Destroy; plain, only what the game's scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity's WaitForSeconds, which derives from YieldInstruction, this class has no base
    /// but object, so it cannot be stored in a YieldInstruction variable.
    /// </summary>
    public sealed class WaitForSeconds
    {
        internal readonly float Seconds;

        public WaitForSeconds(float seconds)
        {
            Seconds = seconds;
        }
    }

    /// <summary>A running routine; a yielded IEnumerator runs nested in it, a yielded Coroutine is waited for.</summary>
    public sealed class Coroutine
    {
        /// <summary>
        /// Unity's Coroutine derives from YieldInstruction; this one has no such base.
        /// </summary>
        internal readonly MonoBehaviour Owner;
        internal readonly string Name;
        internal readonly Stack<IEnumerator> Routines = new Stack<IEnumerator>();
        internal object Waiting;
        internal double ResumeAt;
        internal int LastFrame;
        internal bool Done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            Owner = owner;
            Name = name;
            Routines.Push(routine);
        }
    }

    /// <summary>The frame loop: Starts, Updates, Invokes, coroutines, Destroys, then Ticked; script exceptions are logged and the frame goes on.</summary>
    public static class Engine
    {
        private const double Epsilon = 1e-5;
        private const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static readonly List<GameObject> Live = new List<GameObject>();
        private static readonly List<GameObject> destroys = new List<GameObject>();
        private static readonly List<(MonoBehaviour Owner, string Method, double Due)> invokes = new List<(MonoBehaviour, string, double)>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();

        internal static double Now;
        internal static float DeltaTime;
        private static int frame;

        /// <summary>Raised at the end of every Step with its length in seconds.</summary>
        public static event Action<float> Ticked;

        /// <summary>Raised by Reset, after every object is destroyed, so other stand-ins clear their state.</summary>
        public static event Action Resetting;

        public static void Step(float seconds)
        {
            FlushDestroys();
            frame++;
            Now += seconds;
            DeltaTime = seconds;
            Input.BeginFrame();
            foreach (var behaviour in Behaviours())
            {
                if (!behaviour.started && behaviour.awoken && behaviour.enabled && behaviour.gameObject.activeInHierarchy)
                {
                    behaviour.started = true;
                    if (CallNamed(behaviour, "Start", null, out _) is IEnumerator routine)
                    {
                        StartCoroutine(behaviour, routine, null);
                    }
                }
            }
            foreach (var behaviour in Behaviours())
            {
                if (behaviour.started && behaviour.enabled && !behaviour.destroyed && behaviour.gameObject.activeInHierarchy)
                {
                    Send(behaviour, "Update", null);
                }
            }
            RunInvokes();
            foreach (var c in coroutines.ToArray())
            {
                bool waiting = c.Waiting is Coroutine other && !other.Done || c.Waiting is WaitForSeconds && Now + Epsilon < c.ResumeAt;
                if (!c.Done && c.LastFrame != frame && !waiting)
                {
                    Advance(c);
                }
            }
            FlushDestroys();
            foreach (Action<float> handler in Ticked?.GetInvocationList() ?? new Delegate[0])
            {
                Guard("Ticked", () => handler(seconds));
            }
            Input.EndFrame();
        }

        /// <summary>Steps repeatedly until the seconds have passed (the last step may be shorter).</summary>
        public static void Run(float seconds)
        {
            const float step = 1f / 30f;
            int whole = (int)Math.Floor(seconds / step + 1e-4);
            for (int i = 0; i < whole; i++)
            {
                Step(step);
            }
            float rest = seconds - whole * step;
            if (rest > 1e-4f)
            {
                Step(rest);
            }
        }

        /// <summary>For tests: destroys every object and clears time, PlayerPrefs, input, Resources, Application and Debug records.</summary>
        public static void Reset()
        {
            foreach (var go in Live.Where(g => g.transform.parent is null).Concat(Live).ToArray())
            {
                DestroyNow(go);
            }
            Live.Clear();
            destroys.Clear();
            invokes.Clear();
            coroutines.Clear();
            foreach (Action handler in Resetting?.GetInvocationList() ?? new Delegate[0])
            {
                Guard("Resetting", handler);
            }
            Now = 0;
            DeltaTime = 0f;
            frame = 0;
            PlayerPrefs.Clear();
            Input.Clear();
            Resources.Clear();
            Application.Clear();
            Debug.Logs.Clear();
        }

        /// <summary>Awake once, then OnEnable when enabled.</summary>
        internal static void Wake(MonoBehaviour behaviour)
        {
            if (!behaviour.awoken)
            {
                behaviour.awoken = true;
                Send(behaviour, "Awake", null);
            }
            if (behaviour.enabled && behaviour.gameObject.activeInHierarchy)
            {
                SetLive(behaviour, true);
            }
        }

        /// <summary>OnDisable when it was on; its coroutines stop.</summary>
        internal static void Retire(MonoBehaviour behaviour)
        {
            SetLive(behaviour, false);
            StopCoroutines(behaviour, null);
        }

        internal static void SetLive(MonoBehaviour behaviour, bool on)
        {
            if (behaviour.live != on)
            {
                behaviour.live = on;
                Send(behaviour, on ? "OnEnable" : "OnDisable", null);
            }
        }

        internal static bool Send(MonoBehaviour behaviour, string methodName, object value)
        {
            CallNamed(behaviour, methodName, value, out bool found);
            return found;
        }

        /// <summary>Calls the script's method of that name (any access, declared on it or a base) with no parameter or the value.</summary>
        internal static object CallNamed(MonoBehaviour behaviour, string methodName, object value, out bool found)
        {
            var type = behaviour.GetType();
            if (!methods.TryGetValue((type, methodName), out var candidates))
            {
                var list = new List<MethodInfo>();
                for (var t = type; t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    list.AddRange(t.GetMethods(Declared).Where(m => m.Name == methodName && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1));
                }
                candidates = methods[(type, methodName)] = list.ToArray();
            }
            var none = candidates.FirstOrDefault(m => m.GetParameters().Length == 0);
            var one = candidates.FirstOrDefault(m => m.GetParameters().Length == 1 && (value is null || m.GetParameters()[0].ParameterType.IsInstanceOfType(value)));
            var method = value is null ? none ?? one : one ?? none;
            found = method != null;
            object result = null;
            if (found)
            {
                var parameters = method.GetParameters();
                var args = parameters.Length == 0 ? null
                    : new[] { value ?? (parameters[0].ParameterType.IsValueType ? Activator.CreateInstance(parameters[0].ParameterType) : null) };
                Guard(type.Name + "." + methodName, () => result = method.Invoke(behaviour, args));
            }
            return result;
        }

        private static void Guard(string where, Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Debug.LogError("Exception in " + where + ": " + (e is TargetInvocationException && e.InnerException != null ? e.InnerException : e));
            }
        }

        private static List<MonoBehaviour> Behaviours()
        {
            return Live.ToArray().SelectMany(go => go.Components.OfType<MonoBehaviour>()).ToList();
        }

        internal static void AddInvoke(MonoBehaviour owner, string methodName, float delay)
        {
            invokes.Add((owner, methodName, Now + delay));
        }

        private static void RunInvokes()
        {
            foreach (var call in invokes.Where(i => i.Due <= Now + Epsilon).OrderBy(i => i.Due).ToList())
            {
                if (invokes.Remove(call) && !call.Owner.destroyed && !Send(call.Owner, call.Method, null))
                {
                    Debug.LogError("Trying to Invoke method: " + call.Owner.GetType().Name + "." + call.Method + " couldn't be called.");
                }
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var coroutine = new Coroutine(owner, routine, methodName);
            coroutines.Add(coroutine);
            Advance(coroutine);
            return coroutine;
        }

        internal static void StopCoroutines(MonoBehaviour owner, string methodName)
        {
            foreach (var c in coroutines.Where(c => ReferenceEquals(c.Owner, owner) && (methodName is null || c.Name == methodName)).ToArray())
            {
                c.Done = true;
                coroutines.Remove(c);
            }
        }

        private static void Advance(Coroutine coroutine)
        {
            coroutine.LastFrame = frame;
            coroutine.Waiting = null;
            bool more = false;
            Guard(coroutine.Owner.GetType().Name + " coroutine", () => more = coroutine.Routines.Peek().MoveNext());
            if (coroutine.Done)
            {
                return;
            }
            if (!more)
            {
                coroutine.Routines.Pop();
                if (coroutine.Routines.Count > 0)
                {
                    Advance(coroutine);
                    return;
                }
                coroutine.Done = true;
                coroutines.Remove(coroutine);
                return;
            }
            var current = coroutine.Waiting = coroutine.Routines.Peek().Current;
            if (current is WaitForSeconds wait)
            {
                coroutine.ResumeAt = Now + wait.Seconds;
            }
            else if (current is IEnumerator nested)
            {
                coroutine.Routines.Push(nested);
                Advance(coroutine);
            }
        }

        internal static void ScheduleDestroy(GameObject target)
        {
            destroys.Add(target);
        }

        private static void FlushDestroys()
        {
            var due = destroys.ToArray();
            destroys.Clear();
            foreach (var go in due)
            {
                DestroyNow(go);
            }
        }

        private static void DestroyNow(GameObject go)
        {
            if (go.destroyed)
            {
                return;
            }
            var tree = go.GetComponentsInChildren<Transform>(true).Select(t => t.gameObject).ToList();
            var scripts = tree.SelectMany(g => g.Components.OfType<MonoBehaviour>()).ToList();
            scripts.ForEach(Retire);
            foreach (var behaviour in scripts)
            {
                invokes.RemoveAll(i => ReferenceEquals(i.Owner, behaviour));
                if (behaviour.awoken)
                {
                    Send(behaviour, "OnDestroy", null);
                }
            }
            go.transform.AttachTo(null);
            foreach (var g in tree)
            {
                g.Components.ForEach(c => c.destroyed = true);
                g.destroyed = true;
                Live.Remove(g);
            }
        }
    }
}
