using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.Headless;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// Small helpers the scene and prefab builders share: objects, components, private serialized
    /// fields, UI pieces, blank art, and the finishing pass that fills lists and hides panels.
    /// </summary>
    public static class Build
    {
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        static readonly HashSet<UICanvas> shown = new HashSet<UICanvas>();
        static readonly List<GameObject> roots = new List<GameObject>();

        /// <summary>A new object under parent (world origin if none); inactive when active is false.</summary>
        public static GameObject Obj(string name, Transform parent = null, bool active = true)
        {
            return Place(new GameObject(name), parent, active);
        }

        /// <summary>A new UI object (with a RectTransform) under parent.</summary>
        public static GameObject UiObj(string name, Transform parent = null, bool active = true)
        {
            return Place(new GameObject(name, typeof(RectTransform)), parent, active);
        }

        static GameObject Place(GameObject go, Transform parent, bool active)
        {
            if (parent != null) go.transform.SetParent(parent, false);
            else roots.Add(go);
            if (!active) go.SetActive(false);
            return go;
        }

        /// <summary>The component of that type on go, added if missing.</summary>
        public static T Add<T>(GameObject go) where T : Component
        {
            T c = go.GetComponent<T>();
            return c != null ? c : go.AddComponent<T>();
        }

        /// <summary>A new object under parent carrying a T.</summary>
        public static T Child<T>(string name, Transform parent, bool active = true) where T : Component
        {
            return Add<T>(Obj(name, parent, active));
        }

        /// <summary>A new UI object under parent carrying a T.</summary>
        public static T Ui<T>(string name, Transform parent, bool active = true) where T : Component
        {
            return Add<T>(UiObj(name, parent, active));
        }

        /// <summary>Sets a field (private ones too, searched up the class chain), as the scene file would.</summary>
        public static void Set(object target, string field, object value)
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(field, All | BindingFlags.DeclaredOnly);
                if (f != null) { f.SetValue(target, value); return; }
            }
            throw new MissingFieldException(target.GetType().Name, field);
        }

        /// <summary>Reads a field (private ones too).</summary>
        public static T Get<T>(object target, string field)
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(field, All | BindingFlags.DeclaredOnly);
                if (f != null) return (T)f.GetValue(target);
            }
            throw new MissingFieldException(target.GetType().Name, field);
        }

        /// <summary>A blank sprite standing in for missing art.</summary>
        public static Sprite Blank(string name)
        {
            Sprite s = Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f));
            s.name = name;
            return s;
        }

        /// <summary>n blank sprites.</summary>
        public static List<Sprite> Blanks(string name, int n)
        {
            List<Sprite> list = new List<Sprite>();
            for (int i = 0; i < n; i++) list.Add(Blank(name + i));
            return list;
        }

        /// <summary>A UI text under parent.</summary>
        public static Text Text(string name, Transform parent, string text = "")
        {
            Text t = Ui<Text>(name, parent);
            t.text = text;
            return t;
        }

        /// <summary>A button with an image under parent; target.method(arg) is the click entry the scene file holds.</summary>
        public static Button Button(string name, Transform parent, Component target = null, string method = null, string arg = null)
        {
            return Clicks(UiObj(name, parent), target, method, arg);
        }

        /// <summary>Makes go a button (image, Button) whose click calls target.method(arg).</summary>
        public static Button Clicks(GameObject go, Component target, string method, string arg = null)
        {
            Image img = Add<Image>(go);
            Button b = Add<Button>(go);
            b.targetGraphic = img;
            if (target != null) Also(b, target, method, arg);
            return b;
        }

        /// <summary>Adds a click entry to a button (a second one when it has one already).</summary>
        public static void Also(Button b, UnityEngine.Object target, string method, string arg = null)
        {
            Listener l = b.gameObject.AddComponent<Listener>();
            l.target = target;
            l.method = method;
            l.arg = arg;
        }

        /// <summary>
        /// A UICanvas panel (Canvas, CanvasGroup, background image). A panel that starts hidden keeps
        /// its object active (Show runs coroutines on it) with the canvas off, as the scenes hold it.
        /// </summary>
        public static T Panel<T>(string name, Transform parent = null, bool visible = false) where T : UICanvas
        {
            return Panel<T>(UiObj(name, parent), visible);
        }

        /// <summary>Makes go a UICanvas panel (for prefab roots).</summary>
        public static T Panel<T>(GameObject go, bool visible) where T : UICanvas
        {
            Add<Canvas>(go);
            Add<CanvasGroup>(go);
            T panel = Add<T>(go);
            panel.background = Ui<Image>("background", go.transform);
            if (visible) shown.Add(panel);
            return panel;
        }

        /// <summary>
        /// Finishes the root objects built since the last call (and the given prefab roots): null serialized lists/arrays of objects, components
        /// or sprites get three blank items, null fields get the engine's placeholders (twice, so the
        /// new items are filled too), and every panel not built visible starts hidden.
        /// </summary>
        public static void Finish(params GameObject[] prefabs)
        {
            List<GameObject> all = new List<GameObject>(roots);
            all.AddRange(prefabs);
            roots.Clear();
            for (int pass = 0; pass < 2; pass++)
                foreach (GameObject root in all)
                {
                    foreach (MonoBehaviour mb in root.GetComponentsInChildren<MonoBehaviour>(true)) FillLists(mb);
                    Engine.FillPlaceholders(root);
                }
            foreach (GameObject root in all)
                foreach (UICanvas panel in root.GetComponentsInChildren<UICanvas>(true))
                    if (!shown.Contains(panel)) Hide(panel);
            shown.Clear();
        }

        /// <summary>Turns a panel's canvas off, as a hidden panel sits in the scene.</summary>
        public static void Hide(UICanvas panel)
        {
            panel.GetComponent<Canvas>().enabled = false;
            CanvasGroup group = panel.GetComponent<CanvasGroup>();
            group.alpha = 0f;
            group.interactable = false;
            if (panel.background != null) panel.background.gameObject.SetActive(false);
        }

        static void FillLists(object target)
        {
            if (target.GetType().Assembly != typeof(GameManager).Assembly) return;
            for (Type t = target.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(All | BindingFlags.DeclaredOnly))
                {
                    if (f.IsStatic || f.IsNotSerialized || f.IsInitOnly || f.GetValue(target) != null) continue;
                    if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    Type item = f.FieldType.IsArray ? f.FieldType.GetElementType()
                        : f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>) ? f.FieldType.GetGenericArguments()[0] : null;
                    if (item == null || !(item == typeof(GameObject) || item == typeof(Sprite) || typeof(Component).IsAssignableFrom(item))) continue;
                    IList list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(item));
                    Transform parent = (target as Component).transform;
                    for (int i = 0; i < 3; i++)
                    {
                        if (item == typeof(Sprite)) list.Add(Blank(f.Name + i));
                        else if (item == typeof(GameObject)) list.Add(Obj(f.Name + i, parent));
                        else if (item == typeof(Transform)) list.Add(Obj(f.Name + i, parent).transform);
                        else if (item == typeof(RectTransform)) list.Add(UiObj(f.Name + i, parent).transform);
                        else list.Add(Obj(f.Name + i, parent).AddComponent(item));
                    }
                    if (f.FieldType.IsArray)
                    {
                        Array arr = Array.CreateInstance(item, 3);
                        list.CopyTo(arr, 0);
                        f.SetValue(target, arr);
                    }
                    else f.SetValue(target, list);
                }
        }
    }
}
