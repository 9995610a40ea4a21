// Engine stand-in internals (no Unity name): calls the message methods of scripts by name (Awake, Start,
// Update, OnTriggerEnter, SendMessage targets ...), private ones and base-class ones too, cached per type;
// and finds a type by its (short or full) name in the loaded assemblies.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace StandIn
{
    internal static class Messages
    {
        private static readonly Dictionary<(Type, string), MethodInfo> cache = new Dictionary<(Type, string), MethodInfo>();

        internal static MethodInfo Find(Type type, string name)
        {
            MethodInfo found;
            if (cache.TryGetValue((type, name), out found))
            {
                return found;
            }
            for (Type t = type; t != null && found == null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && m.GetParameters().Length <= 1 && !m.ContainsGenericParameters)
                    {
                        found = m;
                        if (m.GetParameters().Length == 0)
                        {
                            break;
                        }
                    }
                }
            }
            cache[(type, name)] = found;
            return found;
        }

        internal static bool Has(Type type, string name)
        {
            return Find(type, name) != null;
        }

        // Calls the method if the object has one; returns whether it had.
        internal static bool Send(object target, string name, object arg)
        {
            MethodInfo m = Find(target.GetType(), name);
            if (m == null)
            {
                return false;
            }
            Call(target, m, arg);
            return true;
        }

        // Calls the method and returns its result (null when missing).
        internal static object Invoke(object target, string name, object arg)
        {
            MethodInfo m = Find(target.GetType(), name);
            return m == null ? null : Call(target, m, arg);
        }

        // A message sent without a value passes an optional parameter's default; numbers are converted.
        private static object Argument(ParameterInfo parameter, object arg)
        {
            Type type = parameter.ParameterType;
            if (arg == null)
            {
                return parameter.IsOptional ? parameter.DefaultValue : null;
            }
            if (!type.IsInstanceOfType(arg) && arg is IConvertible && (type.IsPrimitive || type.IsEnum))
            {
                return type.IsEnum ? Enum.ToObject(type, arg) : Convert.ChangeType(arg, type, System.Globalization.CultureInfo.InvariantCulture);
            }
            return arg;
        }

        private static object Call(object target, MethodInfo m, object arg)
        {
            try
            {
                ParameterInfo[] parameters = m.GetParameters();
                return m.Invoke(target, parameters.Length == 0 ? null : new[] { Argument(parameters[0], arg) });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
        }
    }

    internal static class TypeFinder
    {
        private static readonly Dictionary<string, Type> cache = new Dictionary<string, Type>();

        internal static Type Find(string name)
        {
            Type found;
            if (cache.TryGetValue(name, out found))
            {
                return found;
            }
            Type byShortName = null;
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try
                {
                    types = assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = Array.FindAll(e.Types, t => t != null);
                }
                foreach (Type t in types)
                {
                    if (t.FullName == name)
                    {
                        found = t;
                        break;
                    }
                    if (byShortName == null && t.Name == name && !t.IsGenericTypeDefinition)
                    {
                        byShortName = t;
                    }
                }
                if (found != null)
                {
                    break;
                }
            }
            found = found ?? byShortName;
            if (found != null)
            {
                cache[name] = found;
            }
            return found;
        }
    }
}
