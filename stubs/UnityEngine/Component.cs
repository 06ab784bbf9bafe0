// Stand-in for the Unity engine (UnityEngine): Component, Behaviour and MonoBehaviour (Invoke, coroutines); plain, only what the game's scripts call.
using System.Collections;

namespace UnityEngine
{
    public class Component : Object
    {
        private GameObject owner;

        public GameObject gameObject => owner;

        public Transform transform => owner.transform;

        /// <summary>The name of the GameObject, as on the engine.</summary>
        public override string name
        {
            get { return owner.name; }
            set { owner.name = value; }
        }

        public Renderer renderer => owner.GetComponent<Renderer>();

        public T GetComponent<T>()
        {
            return owner.GetComponent<T>();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return owner.GetComponentInChildren<T>(includeInactive);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return owner.GetComponentsInChildren<T>(includeInactive);
        }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            owner.SendMessage(methodName, value, options);
        }

        internal void Attach(GameObject go)
        {
            owner = go;
        }
    }

    public class Behaviour : Component
    {
        private bool isEnabled = true;

        /// <summary>A disabled script gets no Start or Update; turning it on or off sends OnEnable or OnDisable.</summary>
        public bool enabled
        {
            get
            {
                return isEnabled;
            }
            set
            {
                if (isEnabled != value)
                {
                    isEnabled = value;
                    if (this is MonoBehaviour behaviour && behaviour.awoken && gameObject.activeInHierarchy)
                    {
                        Engine.SetLive(behaviour, value);
                    }
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;
        internal bool live;

        /// <summary>Calls the method of that name after the delay (kept while inactive, dropped on Destroy).</summary>
        public void Invoke(string methodName, float time)
        {
            Engine.AddInvoke(this, methodName, time);
        }

        /// <summary>Runs the routine at once up to its first yield; it stops when the object goes inactive or is destroyed.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Engine.StartCoroutine(this, routine, null);
        }

        /// <summary>Starts the method of that name as a coroutine; only such coroutines can be stopped by name.</summary>
        public Coroutine StartCoroutine(string methodName)
        {
            var routine = Engine.CallNamed(this, methodName, null, out bool found) as IEnumerator;
            if (routine is null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started on " + GetType().Name + ".");
                return null;
            }
            return Engine.StartCoroutine(this, routine, methodName);
        }

        public void StopCoroutine(string methodName)
        {
            Engine.StopCoroutines(this, methodName);
        }

        public void StopAllCoroutines()
        {
            Engine.StopCoroutines(this, null);
        }
    }
}
