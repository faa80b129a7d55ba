// Stand-in for Unity's events (UnityEngine.Events): UnityAction, UnityEvent with persistent calls invoked by name and runtime listeners.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>
    /// A call written in data: the method named <see cref="method"/> on <see cref="target"/>, called
    /// with no argument, with <see cref="argument"/> parsed to the method's one string/int/float/bool/enum
    /// parameter, or (argument left null) with the event's own arguments when the parameters take them.
    /// </summary>
    [Serializable]
    public class PersistentCall
    {
        public Object target;
        public string method;
        public string argument;
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        /// <summary>
        /// Unity keeps persistent calls in a private list where each has a listener mode and typed
        /// argument fields; here each is a public entry whose argument is text parsed when the
        /// event fires.
        /// </summary>
        public PersistentCall[] calls = new PersistentCall[0];

        [NonSerialized] private List<Delegate> runtimeCalls;

        private List<Delegate> RuntimeCalls => runtimeCalls ??= new List<Delegate>();

        protected void AddCall(Delegate call)
        {
            if (call != null) RuntimeCalls.Add(call);
        }

        protected void RemoveCall(Delegate call)
        {
            if (call != null) RuntimeCalls.Remove(call);
        }

        /// <summary>Persistent calls first, then a snapshot of the runtime listeners.</summary>
        protected void InvokeAll(Type[] argTypes, object[] args, Action<Delegate> invokeRuntime)
        {
            if (calls != null)
            {
                foreach (var call in (PersistentCall[])calls.Clone())
                {
                    InvokePersistent(call, argTypes, args);
                }
            }
            if (runtimeCalls != null && runtimeCalls.Count > 0)
            {
                foreach (var d in runtimeCalls.ToArray())
                {
                    invokeRuntime(d);
                }
            }
        }

        private static void InvokePersistent(PersistentCall call, Type[] argTypes, object[] args)
        {
            if (call == null || call.target == null || string.IsNullOrEmpty(call.method))
            {
                return;
            }
            object target = call.target;
            var candidates = new List<MethodInfo>();
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == call.method && !m.IsGenericMethodDefinition) candidates.Add(m);
                }
            }

            MethodInfo simple = candidates.Find(m => m.GetParameters().Length == 1 && IsSimple(m.GetParameters()[0].ParameterType));
            MethodInfo chosen = null;
            object[] callArgs = null;

            if (call.argument != null && simple != null)
            {
                chosen = simple;
                callArgs = new[] { Parse(call.argument, simple.GetParameters()[0].ParameterType) };
            }
            if (chosen == null && argTypes.Length > 0)
            {
                chosen = candidates.Find(m => Matches(m.GetParameters(), argTypes));
                if (chosen != null) callArgs = args;
            }
            if (chosen == null)
            {
                chosen = candidates.Find(m => m.GetParameters().Length == 0);
                if (chosen != null) callArgs = new object[0];
            }
            if (chosen == null && simple != null)
            {
                chosen = simple;
                callArgs = new[] { Parse(null, simple.GetParameters()[0].ParameterType) };
            }
            if (chosen == null)
            {
                Debug.LogWarning($"UnityEvent: no method {call.method} fitting the call on {target.GetType().FullName}");
                return;
            }
            try
            {
                chosen.Invoke(chosen.IsStatic ? null : target, callArgs);
            }
            catch (TargetInvocationException e) when (e.InnerException != null)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }

        private static bool Matches(ParameterInfo[] ps, Type[] argTypes)
        {
            if (ps.Length != argTypes.Length) return false;
            for (int i = 0; i < ps.Length; i++)
            {
                if (!ps[i].ParameterType.IsAssignableFrom(argTypes[i])) return false;
            }
            return true;
        }

        private static bool IsSimple(Type t)
        {
            return t == typeof(string) || t == typeof(int) || t == typeof(float) || t == typeof(bool) || t.IsEnum;
        }

        private static object Parse(string s, Type t)
        {
            if (t == typeof(string)) return s ?? string.Empty;
            if (string.IsNullOrEmpty(s)) return Activator.CreateInstance(t);
            if (t == typeof(int)) return int.Parse(s, CultureInfo.InvariantCulture);
            if (t == typeof(float)) return float.Parse(s, CultureInfo.InvariantCulture);
            if (t == typeof(bool)) return s == "1" || bool.Parse(s == "0" ? "false" : s);
            return Enum.Parse(t, s, true);
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        private static readonly Type[] NoTypes = new Type[0];

        public void AddListener(UnityAction call) { AddCall(call); }
        public void RemoveListener(UnityAction call) { RemoveCall(call); }

        public void Invoke()
        {
            InvokeAll(NoTypes, new object[0], d => ((UnityAction)d)());
        }
    }

    /// <summary>
    /// Unity's UnityEvent&lt;T0&gt; also has AddListener and RemoveListener; this one has neither,
    /// so it only runs persistent calls.
    /// </summary>
    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        private static readonly Type[] ArgTypes = { typeof(T0) };

        public void Invoke(T0 arg0)
        {
            InvokeAll(ArgTypes, new object[] { arg0 }, d => ((UnityAction<T0>)d)(arg0));
        }
    }
}
