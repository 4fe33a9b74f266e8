// Part of the headless Unity stand-in: blank placeholders for the null serialized references a scene or prefab file would have set.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine.Headless
{
    internal static class Placeholders
    {
        const int Depth = 3;
        const BindingFlags Declared = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        internal static void Fill(GameObject root) { Fill(root, Depth); }

        /// <summary>For game components in root's hierarchy: each null serialized field of a GameObject, concrete Component, Sprite or Texture type gets a blank.</summary>
        static void Fill(GameObject root, int depth)
        {
            if (depth == 0) return;
            foreach (Component c in root.GetComponentsInChildren<Component>(true))
            {
                for (Type t = c.GetType(); t != null && t.Assembly != typeof(Component).Assembly; t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(Declared))
                        if (IsSerialized(f) && f.GetValue(c) == null) Fill(c, f, depth);
            }
        }

        /// <summary>What Unity would serialize: public or [SerializeField], not readonly, not [NonSerialized].</summary>
        internal static bool IsSerialized(FieldInfo f)
        {
            return (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && !f.IsInitOnly && (f.Attributes & FieldAttributes.NotSerialized) == 0;
        }

        static void Fill(Component owner, FieldInfo f, int depth)
        {
            Type type = f.FieldType;
            if (IsAsset(type)) { f.SetValue(owner, NewAsset(type, f.Name)); return; }
            if (type != typeof(GameObject) && !(typeof(Component).IsAssignableFrom(type) && !type.IsAbstract)) return;
            bool rect = type == typeof(RectTransform) || owner.transform is RectTransform;
            GameObject child = new GameObject(f.Name, rect, false);
            child.transform.SetParent(owner.transform, false);
            object value = child;
            if (type != typeof(GameObject)) value = child.AddComponent(type);
            f.SetValue(owner, value);
            Fill(child, depth - 1);
        }

        internal static bool IsAsset(Type type)
        {
            return type.Namespace == "UnityEngine" && (type.Name == "Sprite" || type.Name == "Texture2D");
        }

        /// <summary>A blank Sprite/Texture: parameterless constructor if any, else a 1x1 texture, else an empty object.</summary>
        internal static Object NewAsset(Type type, string name)
        {
            Object asset;
            if (type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                asset = (Object)Activator.CreateInstance(type, true);
            else if (type.GetConstructor(new[] { typeof(int), typeof(int) }) != null)
                asset = (Object)Activator.CreateInstance(type, 1, 1);
            else
                asset = (Object)RuntimeHelpers.GetUninitializedObject(type);
            asset.name = name;
            return asset;
        }
    }
}
