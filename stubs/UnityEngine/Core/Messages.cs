// Stand-in for Unity's engine (UnityEngine): message dispatch — methods found by name via reflection, cached per type.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Messages
    {
        private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        private static readonly Dictionary<(Type, string), MethodInfo> s_NoArg = new Dictionary<(Type, string), MethodInfo>();
        private static readonly Dictionary<(Type, string), MethodInfo> s_AnyArg = new Dictionary<(Type, string), MethodInfo>();

        // The most derived parameterless instance method of that name (private ones of base classes included).
        internal static MethodInfo Find(Type type, string name)
        {
            lock (s_NoArg)
            {
                if (s_NoArg.TryGetValue((type, name), out MethodInfo cached)) return cached;
                MethodInfo found = null;
                for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                {
                    MethodInfo m = t.GetMethod(name, Flags, null, Type.EmptyTypes, null);
                    if (m != null && !m.IsGenericMethodDefinition)
                    {
                        found = m;
                        break;
                    }
                }
                s_NoArg[(type, name)] = found;
                return found;
            }
        }

        // For SendMessage/Invoke: a method of that name with no parameter or one parameter.
        internal static MethodInfo FindForSend(Type type, string name)
        {
            lock (s_AnyArg)
            {
                if (s_AnyArg.TryGetValue((type, name), out MethodInfo cached)) return cached;
                MethodInfo found = null;
                for (Type t = type; t != null && t != typeof(object) && found == null; t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(Flags))
                    {
                        if (m.Name != name || m.IsGenericMethodDefinition) continue;
                        if (m.GetParameters().Length <= 1)
                        {
                            found = m;
                            break;
                        }
                    }
                }
                s_AnyArg[(type, name)] = found;
                return found;
            }
        }

        // Calls the message if the type has it; exceptions are logged, not rethrown. An IEnumerator result of a
        // MonoBehaviour message (e.g. IEnumerator Start) is started as a coroutine.
        internal static void Send(Object target, string name)
        {
            MethodInfo m = Find(target.GetType(), name);
            if (m == null) return;
            Invoke(target, m, null);
        }

        internal static bool SendWithArg(Object target, string name, object arg, bool hasArg)
        {
            MethodInfo m = FindForSend(target.GetType(), name);
            if (m == null) return false;
            Invoke(target, m, ArgsFor(m, arg, hasArg));
            return true;
        }

        // Arguments for a method found by FindForSend: none, or the given one (the parameter type's default if none given).
        internal static object[] ArgsFor(MethodInfo m, object arg, bool hasArg)
        {
            ParameterInfo[] ps = m.GetParameters();
            if (ps.Length == 0) return null;
            Type t = ps[0].ParameterType;
            // An animation event names an enum parameter by its value's name.
            if (hasArg && t.IsEnum && arg is string name) arg = Enum.Parse(t, name);
            return new object[] { hasArg ? arg : (t.IsValueType ? Activator.CreateInstance(t) : null) };
        }

        internal static void Invoke(Object target, MethodInfo m, object[] args)
        {
            try
            {
                object result = m.Invoke(target, args);
                if (result is IEnumerator routine && target is MonoBehaviour mb)
                {
                    mb.StartCoroutine(routine);
                }
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e, target);
            }
            catch (Exception e)
            {
                Debug.LogException(e, target);
            }
        }
    }

    // Finds a type by full or short name in the loaded assemblies, loading the ones beside the program if needed.
    internal static class EngineTypes
    {
        private static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();

        internal static Type Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            lock (s_Types)
            {
                if (s_Types.TryGetValue(name, out Type cached)) return cached;
                Type found = Search(name);
                if (found == null)
                {
                    // Assemblies load lazily: load those beside the program (e.g. Game.dll) and look again.
                    foreach (string dll in System.IO.Directory.GetFiles(AppContext.BaseDirectory, "*.dll"))
                    {
                        try { System.Reflection.Assembly.Load(System.Reflection.AssemblyName.GetAssemblyName(dll)); }
                        catch (Exception) { }
                    }
                    found = Search(name);
                }
                s_Types[name] = found;
                return found;
            }
        }

        private static Type Search(string name)
        {
            foreach (System.Reflection.Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try { types = a.GetTypes(); }
                catch (System.Reflection.ReflectionTypeLoadException e) { types = e.Types; }
                catch (Exception) { continue; }
                foreach (Type t in types)
                {
                    if (t != null && (t.FullName == name || t.Name == name)) return t;
                }
            }
            return null;
        }

    }
}
