// Stand-in for the Unity engine (UnityEngine): Object (name, instance id, null once destroyed, Instantiate, Destroy); plain, only what the game's scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        private static int lastId;
        private int id = ++lastId;
        private string objectName;
        internal bool destroyed;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        public int GetInstanceID()
        {
            return id;
        }

        /// <summary>As on the engine, a destroyed object compares equal to null.</summary>
        public static bool operator ==(Object x, Object y)
        {
            return x is null ? y is null || y.destroyed : y is null ? x.destroyed : ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public static implicit operator bool(Object o)
        {
            return !(o is null) && !o.destroyed;
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : other is null && destroyed;
        }

        public override int GetHashCode()
        {
            return id;
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        /// <summary>Copies the object's tree; fields pointing inside it point at the copies. No parent: a root at the original's world position.</summary>
        public static Object Instantiate(Object original, Transform parent = null)
        {
            var source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var root = CopyTree(source, map);
            root.name = source.name + "(Clone)";
            foreach (var pair in map)
            {
                if (pair.Key is Component c && !(c is Transform))
                {
                    CopyFields(c, pair.Value, map);
                }
            }
            if (parent is null)
            {
                root.transform.localPosition = source.transform.position;
                root.transform.localRotation = source.transform.rotation;
            }
            root.Adopt(parent);
            return (Object)map[original];
        }

        /// <summary>
        /// Unity's Destroy takes any Object, components included, and an optional delay. This stub
        /// accepts only a GameObject.
        /// </summary>
        public static void Destroy(GameObject obj)
        {
            if (obj)
            {
                Engine.ScheduleDestroy(obj);
            }
        }

        private static GameObject CopyTree(GameObject source, Dictionary<object, object> map)
        {
            var copy = new GameObject(source.name, false);
            copy.SetActiveSilently(source.activeSelf);
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            foreach (var c in source.Components)
            {
                if (!(c is Transform))
                {
                    map[c] = copy.AttachSilently((Component)Activator.CreateInstance(c.GetType(), true));
                }
            }
            foreach (Transform child in source.transform)
            {
                CopyTree(child.gameObject, map).transform.AttachTo(copy.transform);
            }
            return copy;
        }

        private static void CopyFields(object source, object target, Dictionary<object, object> map)
        {
            // Unity's Instantiate copies only serialized fields: public ones, or private ones
            // marked SerializeField. This stub copies every instance field declared below
            // Component, private and non-serialized ones included. Delegate fields are the
            // exception and keep what the copy's constructor set.
            const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (var t = source.GetType(); t != typeof(Component); t = t.BaseType)
            {
                if (t == typeof(MonoBehaviour))
                {
                    continue; // the engine's own bookkeeping
                }
                foreach (var field in t.GetFields(Fields))
                {
                    if (!typeof(Delegate).IsAssignableFrom(field.FieldType))
                    {
                        field.SetValue(target, Remap(field.GetValue(source), map));
                    }
                }
            }
        }

        private static object Remap(object value, Dictionary<object, object> map)
        {
            if (value is Object o)
            {
                return map.TryGetValue(o, out var copy) ? copy : o;
            }
            if (value is Array array && array.Rank == 1)
            {
                var copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++)
                {
                    copy.SetValue(Remap(copy.GetValue(i), map), i);
                }
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (var item in list)
                {
                    copy.Add(Remap(item, map));
                }
                return copy;
            }
            return value;
        }
    }
}
