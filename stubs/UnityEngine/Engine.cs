// Stand-in for the Unity engine (UnityEngine): the frame loop (Engine.Step/Run/Reset), messages called by name, Invoke, coroutines and delayed Destroy; plain, only what the game's scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float Seconds;

        public WaitForSeconds(float seconds)
        {
            Seconds = seconds;
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour Owner;
        internal readonly IEnumerator Routine;
        internal readonly string Name;
        internal object Waiting;
        internal double ResumeAt;
        internal int LastFrame;
        internal bool Done;
        internal Coroutine Waiter;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            Owner = owner;
            Routine = routine;
            Name = name;
        }
    }

    /// <summary>
    /// The frame loop that the host and the tests drive in place of the engine. Each Step: pending
    /// Starts, Updates of active and enabled scripts, due Invokes, coroutines, due Destroys, then
    /// Ticked (the tween stand-ins). Exceptions thrown by scripts the engine calls are logged as
    /// errors (Debug.Logs) and the frame goes on, as on the engine.
    /// </summary>
    public static class Engine
    {
        private const double Epsilon = 1e-5;
        private const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static readonly List<GameObject> Live = new List<GameObject>();
        private static readonly List<(Object Target, double Due)> destroys = new List<(Object, double)>();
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
            RunCoroutines();
            FlushDestroys();
            if (Ticked != null)
            {
                foreach (Action<float> handler in Ticked.GetInvocationList())
                {
                    Guard("Ticked", () => handler(seconds));
                }
            }
            Input.EndFrame();
        }

        /// <summary>Steps repeatedly until the seconds have passed (the last step may be shorter).</summary>
        public static void Run(float seconds, float step = 1f / 30f)
        {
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
            foreach (var go in Live.ToArray())
            {
                if (go.transform.parent is null)
                {
                    DestroyNow(go);
                }
            }
            foreach (var go in Live.ToArray())
            {
                DestroyNow(go);
            }
            Live.Clear();
            destroys.Clear();
            invokes.Clear();
            coroutines.Clear();
            if (Resetting != null)
            {
                foreach (Action handler in Resetting.GetInvocationList())
                {
                    Guard("Resetting", handler);
                }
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

        // Messages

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
            var method = FindMethod(behaviour.GetType(), methodName, value);
            found = method != null;
            if (method is null)
            {
                return null;
            }
            var parameters = method.GetParameters();
            object[] args = null;
            if (parameters.Length == 1)
            {
                var type = parameters[0].ParameterType;
                args = new[] { value ?? (type.IsValueType ? Activator.CreateInstance(type) : null) };
            }
            object result = null;
            Guard(behaviour.GetType().Name + "." + methodName, () => result = method.Invoke(behaviour, args));
            return result;
        }

        private static MethodInfo FindMethod(Type type, string methodName, object value)
        {
            if (!methods.TryGetValue((type, methodName), out var candidates))
            {
                var list = new List<MethodInfo>();
                for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    list.AddRange(t.GetMethods(Declared).Where(m => m.Name == methodName && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1));
                }
                candidates = list.ToArray();
                methods[(type, methodName)] = candidates;
            }
            MethodInfo none = null;
            MethodInfo one = null;
            foreach (var m in candidates)
            {
                var parameters = m.GetParameters();
                if (parameters.Length == 0)
                {
                    none = none ?? m;
                }
                else if (value is null || parameters[0].ParameterType.IsInstanceOfType(value))
                {
                    one = one ?? m;
                }
            }
            return value is null ? none ?? one : one ?? none;
        }

        private static void Guard(string where, Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                var inner = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
                Debug.LogError("Exception in " + where + ": " + inner);
            }
        }

        private static List<MonoBehaviour> Behaviours()
        {
            var all = new List<MonoBehaviour>();
            foreach (var go in Live.ToArray())
            {
                all.AddRange(go.Components.OfType<MonoBehaviour>());
            }
            return all;
        }

        // Invoke

        internal static void AddInvoke(MonoBehaviour owner, string methodName, float delay)
        {
            invokes.Add((owner, methodName, Now + delay));
        }

        internal static void CancelInvokes(MonoBehaviour owner, string methodName)
        {
            invokes.RemoveAll(i => ReferenceEquals(i.Owner, owner) && (methodName is null || i.Method == methodName));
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

        // Coroutines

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
            foreach (var c in coroutines.ToArray())
            {
                if (ReferenceEquals(c.Owner, owner) && (methodName is null || c.Name == methodName))
                {
                    Stop(c);
                }
            }
        }

        private static void Stop(Coroutine coroutine)
        {
            coroutine.Done = true;
            coroutines.Remove(coroutine);
            foreach (var child in coroutines.Where(c => c.Waiter == coroutine).ToArray())
            {
                Stop(child);
            }
        }

        /// <summary>Runs the routine to its next yield and notes what it waits for.</summary>
        private static void Advance(Coroutine coroutine)
        {
            coroutine.LastFrame = frame;
            coroutine.Waiting = null;
            bool more = false;
            Guard(coroutine.Owner.GetType().Name + " coroutine", () => more = coroutine.Routine.MoveNext());
            if (coroutine.Done)
            {
                return;
            }
            if (!more)
            {
                coroutine.Done = true;
                coroutines.Remove(coroutine);
                var waiter = coroutine.Waiter;
                if (waiter != null && !waiter.Done && waiter.Waiting == coroutine)
                {
                    Advance(waiter);
                }
                return;
            }
            var current = coroutine.Routine.Current;
            coroutine.Waiting = current;
            if (current is WaitForSeconds wait)
            {
                coroutine.ResumeAt = Now + wait.Seconds;
            }
            else if (current is IEnumerator nested)
            {
                var child = new Coroutine(coroutine.Owner, nested, null) { Waiter = coroutine };
                coroutine.Waiting = child;
                coroutines.Add(child);
                Advance(child);
            }
            else if (current is Coroutine other)
            {
                if (other.Done)
                {
                    coroutine.Waiting = null;
                }
                else
                {
                    other.Waiter = coroutine;
                }
            }
        }

        private static void RunCoroutines()
        {
            foreach (var c in coroutines.ToArray())
            {
                bool waiting = c.Waiting is Coroutine || (c.Waiting is WaitForSeconds && Now + Epsilon < c.ResumeAt);
                if (!c.Done && c.LastFrame != frame && !waiting)
                {
                    Advance(c);
                }
            }
        }

        // Destroy

        internal static void ScheduleDestroy(Object target, float delay)
        {
            destroys.Add((target, Now + delay));
        }

        private static void FlushDestroys()
        {
            var due = destroys.Where(d => d.Due <= Now + Epsilon).ToList();
            destroys.RemoveAll(d => d.Due <= Now + Epsilon);
            foreach (var d in due)
            {
                DestroyNow(d.Target);
            }
        }

        private static void DestroyNow(Object target)
        {
            if (target.destroyed)
            {
                return;
            }
            if (target is GameObject go)
            {
                var tree = go.GetComponentsInChildren<Transform>(true).Select(t => t.gameObject).ToList();
                var scripts = tree.SelectMany(g => g.Components.OfType<MonoBehaviour>()).ToList();
                scripts.ForEach(Retire);
                scripts.ForEach(Ending);
                go.transform.AttachTo(null);
                foreach (var g in tree)
                {
                    g.Components.ForEach(c => c.destroyed = true);
                    g.destroyed = true;
                    Live.Remove(g);
                }
            }
            else if (target is Transform)
            {
                Debug.LogError("Can't destroy Transform component of '" + target.name + "'.");
            }
            else if (target is Component component)
            {
                if (component is MonoBehaviour behaviour)
                {
                    Retire(behaviour);
                    Ending(behaviour);
                }
                component.destroyed = true;
                component.gameObject.RemoveComponent(component);
            }
            else
            {
                target.destroyed = true;
            }
        }

        /// <summary>OnDestroy (for scripts that were awake); its Invokes are dropped.</summary>
        private static void Ending(MonoBehaviour behaviour)
        {
            CancelInvokes(behaviour, null);
            StopCoroutines(behaviour, null);
            if (behaviour.awoken)
            {
                Send(behaviour, "OnDestroy", null);
            }
        }
    }
}
