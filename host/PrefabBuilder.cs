// The host's part (stands in for the engine loading scenes and the phone): builds in code the objects that the
// engine's scene and prefab files would hold, filling each component's fields the way the inspector would.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// One generic builder for every scene, popup and pooled prefab: a child for each reference field, the children the
/// code finds by name, and a button for each OnClick/OnToggle message method.
/// </summary>
public static class PrefabBuilder
{
    /// <summary>
    /// Elements made for an array or list field unless the counts name the field.
    /// </summary>
    public static int DefaultCount = 4;
    const int MaxDepth = 3;

    /// <summary>
    /// Children that an owner class looks up by name in the elements of its GameObject arrays.
    /// </summary>
    static readonly Dictionary<Type, string[]> FoundChildren = new Dictionary<Type, string[]>
    {
        { typeof(ContinuePopupHandler), new[] { "Icon", "Text", "CompleteIcon" } },
        { typeof(PlayReadyPopupHandler), new[] { "Icon", "Text" } },
        { typeof(RibbonPopupHandler), new[] { "Icon", "Text" } },
        { typeof(Mission), new[] { "Icon", "Count", "CompleteIcon" } },
    };

    public static readonly Dictionary<string, Type> ChildTypes = new Dictionary<string, Type>
    {
        { "Icon", typeof(tk2dSprite) },
        { "Text", typeof(tk2dTextMesh) },
        { "Count", typeof(tk2dTextMesh) },
    };

    /// <summary>
    /// Message methods whose buttons sit in a handler's entries (they read the entry from the item); the caller
    /// places them with AddButton.
    /// </summary>
    public static readonly HashSet<string> NoButton = new HashSet<string> { "OnClickStoreItem", "OnClickCell" };

    static readonly Assembly game = typeof(MainSceneHandler).Assembly;

    public static GameObject Register(string name, params Type[] components)
    {
        return Register(name, new Dictionary<string, int>(), components);
    }

    /// <summary>
    /// The root is made inactive before its components are added, so nothing wakes on a template; its copies wake
    /// when the loader activates them.
    /// </summary>
    public static GameObject Register(string name, Dictionary<string, int> counts, params Type[] components)
    {
        var go = new GameObject(name);
        go.SetActive(false);
        AddComponents(go, components, counts, 0);
        Resources.Register(name, go);
        return go;
    }

    public static GameObject AddChild(GameObject parent, string name, params Type[] components)
    {
        return Child(parent, name, components, new Dictionary<string, int>(), 0);
    }

    public static tk2dUIItem AddButton(GameObject go, GameObject target, string method)
    {
        var item = UIItem(go);
        item.sendMessageTarget = target;
        item.SendMessageOnClickMethodName = method;
        return item;
    }

    public static tk2dUIToggleButton AddToggle(GameObject go, GameObject target, string method)
    {
        var item = UIItem(go);
        var toggle = go.GetComponent<tk2dUIToggleButton>() ?? go.AddComponent<tk2dUIToggleButton>();
        toggle.uiItem = item;
        toggle.sendMessageTarget = target;
        toggle.SendMessageOnToggleMethodName = method;
        return toggle;
    }

    static tk2dUIItem UIItem(GameObject go)
    {
        if (go.GetComponent<BoxCollider>() == null)
        {
            go.AddComponent<BoxCollider>();
        }
        return go.GetComponent<tk2dUIItem>() ?? go.AddComponent<tk2dUIItem>();
    }

    static GameObject Child(GameObject parent, string name, Type[] components, Dictionary<string, int> counts, int depth)
    {
        var go = new GameObject(name);
        go.transform.parent = parent.transform;
        AddComponents(go, components, counts, depth);
        return go;
    }

    static void AddComponents(GameObject go, Type[] components, Dictionary<string, int> counts, int depth)
    {
        foreach (var type in components)
        {
            if (type == typeof(Transform))
            {
                continue;
            }
            var component = go.GetComponent(type) ?? go.AddComponent(type);
            if (type == typeof(tk2dUIToggleButton))
            {
                ((tk2dUIToggleButton)component).uiItem = UIItem(go);
            }
            if (type.Assembly == game)
            {
                if (depth < MaxDepth)
                {
                    Fill(go, component, counts, depth);
                }
                AddButtons(go, type);
            }
        }
    }

    static void Fill(GameObject go, Component component, Dictionary<string, int> counts, int depth)
    {
        for (var type = component.GetType(); type != null && type.Assembly == game; type = type.BaseType)
        {
            foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (field.IsInitOnly || !field.IsPublic && !field.IsDefined(typeof(SerializeField)))
                {
                    continue;
                }
                var fieldType = field.FieldType;
                var value = field.GetValue(component);
                if (IsPart(fieldType) && value == null)
                {
                    field.SetValue(component, Part(go, field.Name, fieldType, null, counts, depth));
                    continue;
                }
                var element = fieldType.IsArray ? fieldType.GetElementType()
                    : fieldType.IsGenericType && fieldType.GetGenericTypeDefinition() == typeof(List<>) ? fieldType.GetGenericArguments()[0]
                    : null;
                if (element == null || !IsPart(element) || value != null && ((IList)value).Count > 0)
                {
                    continue;
                }
                int count;
                if (!counts.TryGetValue(field.Name, out count))
                {
                    count = DefaultCount;
                }
                string[] found;
                FoundChildren.TryGetValue(type, out found);
                var list = fieldType.IsArray ? Array.CreateInstance(element, count) : (IList)Activator.CreateInstance(fieldType);
                for (int i = 0; i < count; ++i)
                {
                    var part = Part(go, field.Name + "[" + i + "]", element, found, counts, depth);
                    if (fieldType.IsArray)
                    {
                        list[i] = part;
                    }
                    else
                    {
                        list.Add(part);
                    }
                }
                field.SetValue(component, list);
            }
        }
    }

    static bool IsPart(Type type)
    {
        return type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type) && !type.IsAbstract;
    }

    static object Part(GameObject parent, string name, Type type, string[] found, Dictionary<string, int> counts, int depth)
    {
        if (type == typeof(GameObject))
        {
            var go = Child(parent, name, Type.EmptyTypes, counts, depth + 1);
            foreach (var childName in found ?? Array.Empty<string>())
            {
                Type childType;
                Child(go, childName, ChildTypes.TryGetValue(childName, out childType) ? new[] { childType } : Type.EmptyTypes, counts, depth + 1);
            }
            return go;
        }
        var child = Child(parent, name, new[] { type }, counts, depth + 1);
        return type == typeof(Transform) ? child.transform : (object)child.GetComponent(type);
    }

    /// <summary>
    /// OnClickX gets a child X (or the field's child named btnX, XButton, XToggle, unless that is a label or a
    /// sprite) sending its message to go; OnClick alone makes go itself the button.
    /// </summary>
    static void AddButtons(GameObject go, Type componentType)
    {
        var done = new HashSet<string>();
        for (var type = componentType; type != null && type.Assembly == game; type = type.BaseType)
        {
            foreach (var method in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                var name = method.Name;
                bool toggle = name.StartsWith("OnToggle");
                if (!toggle && !name.StartsWith("OnClick") || NoButton.Contains(name) || !done.Add(name))
                {
                    continue;
                }
                var parameters = method.GetParameters();
                var parameterType = parameters.Length == 1 ? parameters[0].ParameterType : null;
                if (parameters.Length > 1 || parameterType != null && parameterType != typeof(tk2dUIItem) && parameterType != typeof(tk2dUIToggleButton))
                {
                    continue;
                }
                toggle |= parameterType == typeof(tk2dUIToggleButton);
                var label = name.Substring(toggle && name.StartsWith("OnToggle") ? 8 : 7);
                var button = label.Length == 0 ? go : FindButton(go, label) ?? Child(go, label, Type.EmptyTypes, null, MaxDepth);
                if (toggle)
                {
                    AddToggle(button, go, name);
                }
                else
                {
                    AddButton(button, go, name);
                }
            }
        }
    }

    static GameObject FindButton(GameObject go, string label)
    {
        for (int i = 0; i < go.transform.childCount; ++i)
        {
            var child = go.transform.GetChild(i).gameObject;
            if (child.GetComponent<tk2dTextMesh>() != null || child.GetComponent<tk2dBaseSprite>() != null)
            {
                continue;
            }
            foreach (var name in new[] { label, "btn" + label, label + "Button", label + "Btn", label + "Toggle" })
            {
                if (string.Equals(child.name, name, StringComparison.OrdinalIgnoreCase))
                {
                    return child;
                }
            }
        }
        return null;
    }
}
