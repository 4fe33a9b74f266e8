// Stand-in for Unity's UnityEngine.GameObject (headless engine).
using System;
using System.Collections.Generic;
using UnityEngine.Headless;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Transform transformComponent;
        internal bool activeSelfFlag = true;
        internal bool isTemplate;
        internal bool keep;

        public GameObject(string name) : this(name, false, false) { }
        public GameObject(string name, params Type[] components) : this(name, Array.IndexOf(components, typeof(RectTransform)) >= 0, false)
        {
            foreach (Type t in components) if (t != typeof(RectTransform) && t != typeof(Transform)) AddComponent(t);
        }

        internal GameObject(string name, bool rect, bool template)
        {
            this.name = name;
            isTemplate = template;
            transformComponent = rect ? new RectTransform() : new Transform();
            transformComponent.owner = this;
            components.Add(transformComponent);
            Engine.RegisterObject(this);
        }

        public GameObject gameObject { get { return this; } }
        public Transform transform { get { return transformComponent; } }
        /// <summary>
        /// Any int is kept here, while Unity accepts only layers 0 to 31 and logs an error for any
        /// other value.
        /// </summary>
        public int layer { get; set; }
        /// <summary>
        /// Any string is kept here, while Unity throws when the tag is not defined in the project's
        /// tag list.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public bool activeSelf { get { return activeSelfFlag; } }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = transformComponent; t != null; t = t.parentTransform)
                    if (!t.owner.activeSelfFlag) return false;
                return !destroyed;
            }
        }

        public bool CompareTag(string tag) { return this.tag == tag; }

        /// <summary>Activates/deactivates the object; the life cycle follows its hierarchy's active state.</summary>
        public void SetActive(bool value)
        {
            if (activeSelfFlag == value || destroyed) return;
            bool was = activeInHierarchy;
            activeSelfFlag = value;
            if (was != activeInHierarchy) Engine.ActiveChanged(this);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        /// <summary>
        /// No DisallowMultipleComponent check is made here, so a second copy of such a type is
        /// added, while Unity refuses it and returns null.
        /// </summary>
        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform)) return transformComponent;
            if (type == typeof(RectTransform)) return transformComponent.ToRect();
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type r in new[] { req.m_Type0, req.m_Type1 })
                    if (r != null && GetComponent(r) == null) AddComponent(r);
            // Like the engine, a component type without a parameterless constructor is still created (fields left default).
            Component c = type.GetConstructor(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? (Component)Activator.CreateInstance(type, true)
                : (Component)System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
            // Enabled is the engine's own state, on for a new component however it was created.
            if (c is Behaviour) ((Behaviour)c).enabledSelf = true;
            c.owner = this;
            components.Add(c);
            Engine.RegisterComponent(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components) if (c is T && !c.destroyed) return (T)(object)c;
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components) if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            Collect(list, false, true);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            T[] all = GetComponentsInChildren<T>(false);
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> list = new List<T>();
            Collect(list, includeInactive, false);
            return list.ToArray();
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transformComponent; t != null; t = t.parentTransform)
            {
                if (!t.owner.activeInHierarchy) continue;
                T c = t.owner.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }

        void Collect<T>(List<T> list, bool includeInactive, bool selfOnly)
        {
            if (!selfOnly && !includeInactive && !activeInHierarchy) return;
            foreach (Component c in components) if (c is T && !c.destroyed) list.Add((T)(object)c);
            if (selfOnly) return;
            foreach (Transform child in transformComponent.children) child.owner.Collect(list, includeInactive, false);
        }

        internal void SetKeep(bool value)
        {
            keep = value;
            foreach (Transform child in transformComponent.children) child.owner.SetKeep(value);
        }

        internal void SetTemplate()
        {
            if (isTemplate) return;
            isTemplate = true;
            Engine.UnregisterObject(this);
            foreach (Transform child in transformComponent.children) child.owner.SetTemplate();
        }
    }
}
