// Part of the headless Unity stand-in: finds and calls game messages (Awake, Update, ...) by reflection.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Headless
{
    internal static class Messages
    {
        static readonly Dictionary<(Type, string, int), MethodInfo> cache = new Dictionary<(Type, string, int), MethodInfo>();
        const BindingFlags Declared = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        /// <summary>The most-derived declaration of name whose parameters take argTypes (private, protected, public or new-hidden).</summary>
        internal static MethodInfo Find(Type type, string name, params Type[] argTypes)
        {
            var key = (type, name, argTypes.Length);
            MethodInfo found;
            if (cache.TryGetValue(key, out found)) return found;
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject) && t != typeof(object); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(Declared))
                    if (m.Name == name && !m.IsGenericMethodDefinition && Fits(m.GetParameters(), argTypes)) { found = m; break; }
            cache[key] = found;
            return found;
        }

        static bool Fits(ParameterInfo[] ps, Type[] argTypes)
        {
            if (ps.Length != argTypes.Length) return false;
            for (int i = 0; i < ps.Length; i++) if (!ps[i].ParameterType.IsAssignableFrom(argTypes[i])) return false;
            return true;
        }

        /// <summary>Calls the message if the target declares it; exceptions are logged, never thrown.</summary>
        internal static object Send(object target, string name, params object[] args)
        {
            Type[] types = args.Length == 0 ? Type.EmptyTypes : new Type[args.Length];
            for (int i = 0; i < args.Length; i++) types[i] = args[i].GetType();
            MethodInfo m = Find(target.GetType(), name, types);
            return m == null ? null : Call(target, m, args);
        }

        internal static object Call(object target, MethodInfo m, object[] args)
        {
            // MethodInfo.Invoke wraps an exception thrown by the message in a
            // TargetInvocationException, so that wrapper is what gets logged, while Unity logs the
            // message's own exception.
            try { return m.Invoke(target, args); }
            catch (Exception e) { Debug.LogException(e); }
            return null;
        }
    }
}
