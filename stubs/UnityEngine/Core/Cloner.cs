// Part of the headless Unity stand-in: Instantiate's deep copy of a hierarchy with references inside it remapped to the clones.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine.Headless
{
    internal static class Cloner
    {
        const BindingFlags Declared = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original is Component ? ((Component)original).gameObject : null);
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            if (source == null)
            {
                // The copy is made without running its constructor or field initializers, and each
                // field below the engine's own types is copied from the original; cloned
                // components and [Serializable] objects are built the same way. Unity instead
                // constructs the clone before filling in its fields.
                Object copy = (Object)RuntimeHelpers.GetUninitializedObject(original.GetType());
                CopyFields(original, copy, map);
                copy.name = original.name + "(Clone)";
                if (copy is ScriptableObject) ScriptableObject.Awaken((ScriptableObject)copy);
                return copy;
            }
            Engine.BeginBuild();
            try
            {
                GameObject root = CloneTree(source, map);
                root.name = source.name + "(Clone)";
                foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
                {
                    Component from = pair.Key as Component;
                    if (from != null && !(from is Transform)) CopyFields(from, pair.Value, map);
                }
                Transform t = root.transform, st = source.transform;
                if (st.parentTransform != null) { t.localPos = st.position; t.localRot = st.rotation; t.localScl = st.lossyScale; }
                if (position.HasValue) t.position = position.Value;
                if (rotation.HasValue) t.rotation = rotation.Value;
                return (Object)map[original];
            }
            finally { Engine.EndBuild(); }
        }

        static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
        {
            GameObject go = new GameObject(src.name, src.transform is RectTransform, false);
            map[src] = go;
            go.activeSelfFlag = src.activeSelfFlag;
            go.layer = src.layer;
            go.tag = src.tag;
            Transform st = src.transform, t = go.transform;
            map[st] = t;
            t.localPos = st.localPos; t.localRot = st.localRot; t.localScl = st.localScl;
            RectTransform sr = st as RectTransform, r = t as RectTransform;
            if (sr != null) { r.anchorMin = sr.anchorMin; r.anchorMax = sr.anchorMax; r.pivot = sr.pivot; r.sizeDelta = sr.sizeDelta; }
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component copy = (Component)RuntimeHelpers.GetUninitializedObject(c.GetType());
                copy.owner = go;
                Behaviour b = c as Behaviour;
                if (b != null) ((Behaviour)copy).enabledSelf = b.enabledSelf;
                map[c] = copy;
                go.components.Add(copy);
            }
            foreach (Transform child in st.children)
            {
                GameObject cc = CloneTree(child.owner, map);
                cc.transform.parentTransform = t;
                t.children.Add(cc.transform);
            }
            foreach (Component c in go.components) if (!(c is Transform)) Engine.RegisterComponent(c);
            return go;
        }

        /// <summary>Copies every instance field declared below the engine's own Object/Component/Behaviour/MonoBehaviour state.</summary>
        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(Object) && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Declared))
                    f.SetValue(to, Copy(f.GetValue(from), map));
        }

        /// <summary>Objects inside the hierarchy map to their clones; lists, arrays, dictionaries and [Serializable] classes are copied; the rest is shared.</summary>
        static object Copy(object value, Dictionary<object, object> map)
        {
            if (value == null) return null;
            Type type = value.GetType();
            if (type.IsPrimitive || type.IsEnum || value is string) return value;
            object mapped;
            if (map.TryGetValue(value, out mapped)) return mapped;
            if (value is Object) return value;
            // Plain C# delegates are carried over to the clone here, re-bound where their target
            // was cloned. Unity's serializer does not serialize such delegates, so a Unity clone
            // does not get them from the original.
            if (value is Delegate) return CopyDelegate((Delegate)value, map);
            if (type.IsValueType)
            {
                if (IsPlainValue(type)) return value;
                object boxed = RuntimeHelpers.GetUninitializedObject(type);
                CopyFields(value, boxed, map);
                return boxed;
            }
            if (type.IsArray)
            {
                Array src = (Array)value;
                Array arr = Array.CreateInstance(type.GetElementType(), src.Length);
                map[value] = arr;
                for (int i = 0; i < src.Length; i++) arr.SetValue(Copy(src.GetValue(i), map), i);
                return arr;
            }
            // Lists and dictionaries get fresh copies. Unity's own serializer skips Dictionary
            // fields, so outside Odin-serialized types a Unity clone does not receive these
            // entries.
            if (type.IsGenericType && (type.GetGenericTypeDefinition() == typeof(List<>) || type.GetGenericTypeDefinition() == typeof(Dictionary<,>)))
            {
                object copy = Activator.CreateInstance(type);
                map[value] = copy;
                if (value is IList)
                    foreach (object item in (IList)value) ((IList)copy).Add(Copy(item, map));
                else
                    foreach (DictionaryEntry e in (IDictionary)value) ((IDictionary)copy)[Copy(e.Key, map)] = Copy(e.Value, map);
                return copy;
            }
            if ((type.Attributes & TypeAttributes.Serializable) != 0 && !(type.Namespace ?? "").StartsWith("System", StringComparison.Ordinal))
            {
                object copy = RuntimeHelpers.GetUninitializedObject(type);
                map[value] = copy;
                CopyFields(value, copy, map);
                return copy;
            }
            // Any other reference, such as a HashSet or a class without [Serializable], ends up
            // shared by the original and the clone, whereas Unity's serializer never hands a clone
            // the original's instance.
            return value;
        }

        static readonly Dictionary<Type, bool> plain = new Dictionary<Type, bool>();

        /// <summary>A struct with no references inside: copying the box is enough.</summary>
        static bool IsPlainValue(Type type)
        {
            bool result;
            if (plain.TryGetValue(type, out result)) return result;
            result = true;
            foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                if (!f.FieldType.IsPrimitive && !f.FieldType.IsEnum && !(f.FieldType.IsValueType && IsPlainValue(f.FieldType))) result = false;
            return plain[type] = result;
        }

        /// <summary>Listeners bound to objects inside the hierarchy are re-bound to the clones.</summary>
        static object CopyDelegate(Delegate d, Dictionary<object, object> map)
        {
            Delegate result = null;
            foreach (Delegate part in d.GetInvocationList())
            {
                object target;
                Delegate bound = part.Target != null && map.TryGetValue(part.Target, out target)
                    ? Delegate.CreateDelegate(part.GetType(), target, part.Method) : part;
                result = Delegate.Combine(result, bound);
            }
            return result;
        }
    }
}
