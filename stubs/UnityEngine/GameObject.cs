// Stand-in for the Unity engine (UnityEngine): GameObject (components, activity and its messages, Find, SendMessage); plain, only what the game's scripts call.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver,
        DontRequireReceiver,
    }

    public sealed class GameObject : Object
    {
        private readonly Transform ownTransform;
        private bool active = true;
        private bool isAsset;

        public GameObject()
            : this("New Game Object")
        {
        }

        public GameObject(string name)
            : this(name, true)
        {
        }

        internal GameObject(string name, bool live)
        {
            this.name = name;
            ownTransform = (Transform)AttachSilently(new Transform());
            if (live)
            {
                Engine.Live.Add(this);
            }
        }

        public Transform transform => ownTransform;

        public GameObject gameObject => this;

        public bool activeSelf => active;

        /// <summary>Active itself and all its parents; objects held by Resources (prefabs) never are.</summary>
        public bool activeInHierarchy
        {
            get
            {
                var root = ownTransform;
                while (!(root.parent is null))
                {
                    root = root.parent;
                }
                return ActiveInTree && !root.gameObject.isAsset;
            }
        }

        private bool ActiveInTree => active && !destroyed && (ownTransform.parent is null || ownTransform.parent.gameObject.ActiveInTree);

        public Renderer renderer => GetComponent<Renderer>();

        internal List<Component> Components { get; } = new List<Component>();

        public void SetActive(bool value)
        {
            if (active != value)
            {
                bool was = activeInHierarchy;
                active = value;
                ActivityChanged(was);
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        /// <summary>Adds the component (and those its RequireComponent asks for); Awake and OnEnable run at once when active.</summary>
        public Component AddComponent(Type componentType)
        {
            foreach (RequireComponent require in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(require.Type) is null)
                {
                    AddComponent(require.Type);
                }
            }
            var component = AttachSilently((Component)Activator.CreateInstance(componentType, true));
            if (component is MonoBehaviour behaviour && activeInHierarchy)
            {
                Engine.Wake(behaviour);
            }
            return component;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            return Components.Find(c => type.IsInstanceOfType(c) && !c.destroyed);
        }

        /// <summary>Depth first from this object; inactive objects are skipped unless asked for.</summary>
        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            var all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            if (includeInactive || ActiveInTree)
            {
                Collect(this, includeInactive, found);
            }
            return found.ToArray();
        }

        /// <summary>The first active object of that name.</summary>
        public static GameObject Find(string name)
        {
            // Unity's Find treats a name containing '/' as a path down the hierarchy; this stub
            // only matches the whole name against each object's own name.
            return Engine.Live.Find(go => go.name == name && go.activeInHierarchy);
        }

        /// <summary>Calls the method of that name (no parameter, or one taking the value) on every script of this object.</summary>
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool received = false;
            if (activeInHierarchy)
            {
                foreach (var c in Components.ToArray())
                {
                    if (c is MonoBehaviour behaviour && !c.destroyed && Engine.Send(behaviour, methodName, value))
                    {
                        received = true;
                    }
                }
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver! (" + name + ")");
            }
        }

        internal Component AttachSilently(Component component)
        {
            component.Attach(this);
            Components.Add(component);
            return component;
        }

        internal void SetActiveSilently(bool value)
        {
            active = value;
        }

        /// <summary>Puts a tree built aside (a copy) into the world under the parent, then wakes it.</summary>
        internal void Adopt(Transform parent)
        {
            foreach (var t in GetComponentsInChildren<Transform>(true))
            {
                Engine.Live.Add(t.gameObject);
            }
            if (!(parent is null))
            {
                ownTransform.AttachTo(parent);
            }
            if (activeInHierarchy)
            {
                Propagate(true);
            }
        }

        /// <summary>Makes this tree a prefab held aside: out of the world, no messages, active so copies are.</summary>
        internal void MakeAsset()
        {
            bool was = activeInHierarchy;
            isAsset = true;
            active = true;
            foreach (var t in GetComponentsInChildren<Transform>(true))
            {
                Engine.Live.Remove(t.gameObject);
            }
            ActivityChanged(was);
        }

        internal void ActivityChanged(bool was)
        {
            if (activeInHierarchy != was)
            {
                Propagate(!was);
            }
        }

        private void Propagate(bool now)
        {
            foreach (var c in Components.ToArray())
            {
                if (c is MonoBehaviour behaviour && !c.destroyed)
                {
                    if (now)
                    {
                        Engine.Wake(behaviour);
                    }
                    else
                    {
                        Engine.Retire(behaviour);
                    }
                    if (activeInHierarchy != now)
                    {
                        return; // a message changed it again and sent its own messages
                    }
                }
            }
            foreach (Transform child in ownTransform)
            {
                if (child.gameObject.activeSelf)
                {
                    child.gameObject.Propagate(now);
                }
            }
        }

        private static void Collect<T>(GameObject go, bool includeInactive, List<T> found)
        {
            foreach (var c in go.Components)
            {
                if (c is T t && !c.destroyed)
                {
                    found.Add(t);
                }
            }
            foreach (Transform child in go.ownTransform)
            {
                if (includeInactive || child.gameObject.active)
                {
                    Collect(child.gameObject, includeInactive, found);
                }
            }
        }
    }
}
