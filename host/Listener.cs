using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// Stands in for a button's persistent onClick entry of a scene or prefab file: a target
    /// component and a method name (with an optional argument). Being a field, the target is
    /// remapped when a prefab is cloned, so each clone's button calls its own component.
    /// </summary>
    public class Listener : MonoBehaviour
    {
        /// <summary>The component (or object) whose method the click calls.</summary>
        public UnityEngine.Object target;
        /// <summary>The method name.</summary>
        public string method;
        /// <summary>The argument as text (converted to the parameter type), or null for none.</summary>
        public string arg;

        void Awake()
        {
            GetComponent<Button>().onClick.AddListener(Call);
        }

        void Call()
        {
            MethodInfo m = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            ParameterInfo[] ps = m.GetParameters();
            object[] args = new object[ps.Length];
            for (int i = 0; i < ps.Length; i++)
                args[i] = arg != null ? Convert.ChangeType(arg, ps[i].ParameterType) : ps[i].DefaultValue;
            m.Invoke(target, args);
        }
    }
}
