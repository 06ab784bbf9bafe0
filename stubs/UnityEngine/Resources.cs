// Stand-in for the Unity engine (UnityEngine): Resources (prefabs the host registers; blank placeholders for art and sound); plain, only what the game's scripts call.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly Dictionary<string, Object> prefabs = new Dictionary<string, Object>();
        private static readonly Dictionary<(string, Type), Object> placeholders = new Dictionary<(string, Type), Object>();

        /// <summary>
        /// Holds the prefab for Load. It leaves the world (no messages, not found by GameObject.Find)
        /// and is made active, so that the copies callers Instantiate come out active, as from a
        /// prefab on the engine. Build it inactive, so its scripts are not woken while it is built.
        /// </summary>
        public static void Register(string path, GameObject prefab)
        {
            prefab.MakeAsset();
            prefabs[path] = prefab;
        }

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        /// <summary>The registered prefab (or its component of that type); else one blank placeholder per path and type.</summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (prefabs.TryGetValue(path, out var prefab))
            {
                if (systemTypeInstance.IsInstanceOfType(prefab))
                {
                    return prefab;
                }
                if (typeof(Component).IsAssignableFrom(systemTypeInstance))
                {
                    return ((GameObject)prefab).GetComponent(systemTypeInstance);
                }
            }
            if (!placeholders.TryGetValue((path, systemTypeInstance), out var placeholder))
            {
                placeholder = MakePlaceholder(path, systemTypeInstance);
                placeholders[(path, systemTypeInstance)] = placeholder;
            }
            return placeholder;
        }

        internal static void Clear()
        {
            prefabs.Clear();
            placeholders.Clear();
        }

        private static Object MakePlaceholder(string path, Type type)
        {
            string name = path.Substring(path.LastIndexOf('/') + 1);
            if (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                if (type.IsAbstract)
                {
                    return null;
                }
                var go = new GameObject(name);
                go.MakeAsset();
                return typeof(Component).IsAssignableFrom(type) ? go.GetComponent(type) ?? go.AddComponent(type) : go;
            }
            try
            {
                var blank = (Object)Activator.CreateInstance(type, true);
                blank.name = name;
                return blank;
            }
            catch (MissingMethodException)
            {
                return null;
            }
        }
    }
}
