// Stand-in for the Unity engine (UnityEngine): Resources (prefabs the host registers; blank placeholders for art and sound); plain, only what the game's scripts call.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        private static readonly Dictionary<(string, Type), Object> placeholders = new Dictionary<(string, Type), Object>();

        /// <summary>Holds the prefab for Load, out of the world and active so copies come out active; build it inactive so its scripts don't wake.</summary>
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
                return systemTypeInstance.IsInstanceOfType(prefab) ? prefab : prefab.GetComponent(systemTypeInstance);
            }
            if (!placeholders.TryGetValue((path, systemTypeInstance), out var placeholder))
            {
                string name = path.Substring(path.LastIndexOf('/') + 1);
                if (systemTypeInstance == typeof(Object) || systemTypeInstance == typeof(GameObject))
                {
                    var go = new GameObject(name);
                    go.MakeAsset();
                    placeholder = go;
                }
                else
                {
                    placeholder = (Object)Activator.CreateInstance(systemTypeInstance, true);
                    placeholder.name = name;
                }
                placeholders[(path, systemTypeInstance)] = placeholder;
            }
            return placeholder;
        }

        internal static void Clear()
        {
            prefabs.Clear();
            placeholders.Clear();
        }
    }
}
