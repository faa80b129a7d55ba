// Stand-in for Unity's engine (UnityEngine): the serializer's rules, shared by Instantiate and the JSON asset loader.
// Serialized fields: instance fields that are public or [SerializeField], not [NonSerialized], static, const or readonly,
// whose type Unity serializes (primitives, enums, string, UnityEngine.Object references, [Serializable] structs/classes,
// arrays and List<T> of those), walking base classes for private ones. Stand-in types of this assembly (except the
// runtime core: Object, GameObject, Component, Behaviour, MonoBehaviour, ScriptableObject, Transform) also count the
// backing fields of their public get/set auto-properties, so stand-ins that keep state in such properties copy too;
// engine value types (Vector3, Color, LayerMask, ...) count as serializable and are copied memberwise.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class SerializedData
    {
        private const int MaxDepth = 10;
        private const BindingFlags InstanceDeclared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        private static readonly Assembly StubsAssembly = typeof(SerializedData).Assembly;
        private static readonly ConcurrentDictionary<Type, FieldInfo[]> s_Fields = new ConcurrentDictionary<Type, FieldInfo[]>();
        private static readonly ConcurrentDictionary<Type, bool> s_Serializable = new ConcurrentDictionary<Type, bool>();
        private static readonly ConcurrentDictionary<string, Type> s_Types = new ConcurrentDictionary<string, Type>();

        internal static bool IsStubType(Type t) => t.Assembly == StubsAssembly;

        private static bool IsCoreType(Type t) =>
            t == typeof(Object) || t == typeof(GameObject) || t == typeof(Component) || t == typeof(Behaviour) ||
            t == typeof(MonoBehaviour) || t == typeof(ScriptableObject) || t == typeof(Transform) || t == typeof(RectTransform);

        // ------------------------------------------------------------------ type rules

        internal static bool IsSimple(Type t) => t.IsPrimitive || t.IsEnum || t == typeof(string);

        internal static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);

        internal static Type ElementType(Type t) => t.IsArray ? t.GetElementType() : IsList(t) ? t.GetGenericArguments()[0] : null;

        internal static bool IsSerializableType(Type t) => s_Serializable.GetOrAdd(t, ComputeSerializable);

        private static bool ComputeSerializable(Type t)
        {
            if (IsSimple(t)) return t != typeof(IntPtr) && t != typeof(UIntPtr);
            if (typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray || IsList(t))
            {
                if (t.IsArray && t.GetArrayRank() != 1) return false;
                Type e = ElementType(t);
                return !e.IsArray && !IsList(e) && IsSerializableType(e);
            }
            return IsSerializableComposite(t);
        }

        // [Serializable] struct or non-abstract class (not a delegate, not Nullable, not a generic definition).
        internal static bool IsSerializableComposite(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t.IsInterface || t.IsAbstract || t.IsPointer || t.IsByRef) return false;
            if (t.ContainsGenericParameters) return false;
            if (typeof(Delegate).IsAssignableFrom(t) || typeof(Object).IsAssignableFrom(t)) return false;
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Nullable<>)) return false;
            if (t.Namespace != null && t.Namespace.StartsWith("System", StringComparison.Ordinal)) return false;
            if (t.IsValueType && IsStubType(t)) return true;
            return t.IsDefined(typeof(SerializableAttribute), false) || t.IsSerializable;
        }

        // ------------------------------------------------------------------ field rules

        internal static bool IsSerializedField(FieldInfo f)
        {
            if (f.IsStatic || f.IsLiteral || f.IsInitOnly || f.IsNotSerialized) return false;
            return f.IsPublic || f.IsDefined(typeof(SerializeField), false);
        }

        private static bool IsPublicAutoPropertyBackingField(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsNotSerialized) return false;
            string n = f.Name;
            if (!n.StartsWith("<", StringComparison.Ordinal) || !n.EndsWith(">k__BackingField", StringComparison.Ordinal)) return false;
            string propName = n.Substring(1, n.Length - 1 - ">k__BackingField".Length);
            PropertyInfo p = f.DeclaringType.GetProperty(propName, InstanceDeclared);
            return p != null && p.GetMethod != null && p.GetMethod.IsPublic && p.SetMethod != null && p.SetMethod.IsPublic;
        }

        // The fields Instantiate copies and the loader walks after filling (base classes first).
        internal static FieldInfo[] Fields(Type t) => s_Fields.GetOrAdd(t, ComputeFields);

        private static FieldInfo[] ComputeFields(Type t)
        {
            var levels = new List<Type>();
            for (Type level = t; level != null && level != typeof(object) && level != typeof(ValueType); level = level.BaseType) levels.Add(level);
            levels.Reverse();
            var result = new List<FieldInfo>();
            foreach (Type level in levels)
            {
                if (IsCoreType(level)) continue;
                bool stub = IsStubType(level);
                foreach (FieldInfo f in level.GetFields(InstanceDeclared))
                {
                    // Types of this assembly also copy the backing fields of their public get/set
                    // auto-properties. Unity serializes an auto-property's backing field only when
                    // it carries [field: SerializeField].
                    bool serialized = IsSerializedField(f) || (stub && IsPublicAutoPropertyBackingField(f));
                    if (serialized && IsSerializableType(f.FieldType)) result.Add(f);
                }
            }
            return result.ToArray();
        }

        // A field the loader may fill by name (lenient: any serialized-looking field, whatever its type), incl. old names.
        internal static FieldInfo FindFillableField(Type t, string name)
        {
            for (Type level = t; level != null && level != typeof(object); level = level.BaseType)
            {
                if (IsCoreType(level)) continue;
                FieldInfo f = level.GetField(name, InstanceDeclared);
                // For types of this assembly, any instance field that is not static, readonly or
                // const can be filled by name, including a private field without [SerializeField].
                // Unity's serializer fills only serialized fields.
                if (f != null && (IsSerializedField(f) || (IsStubType(level) && !f.IsStatic && !f.IsInitOnly && !f.IsLiteral))) return f;
            }
            for (Type level = t; level != null && level != typeof(object); level = level.BaseType)
            {
                foreach (FieldInfo f in level.GetFields(InstanceDeclared))
                {
                    if (!IsSerializedField(f)) continue;
                    foreach (Serialization.FormerlySerializedAsAttribute a in f.GetCustomAttributes<Serialization.FormerlySerializedAsAttribute>(false))
                    {
                        if (a.oldName == name) return f;
                    }
                }
            }
            return null;
        }

        // Stand-in state kept in a public settable property (e.g. Transform.localPosition): the loader's fallback.
        internal static PropertyInfo FindSettableStubProperty(Type t, string name)
        {
            PropertyInfo p;
            try { p = t.GetProperty(name, BindingFlags.Instance | BindingFlags.Public); }
            catch (AmbiguousMatchException) { p = null; }
            // Filling a public settable property by name has no counterpart in Unity, whose
            // serializer writes fields and does not call property setters.
            if (p == null || p.SetMethod == null || !p.SetMethod.IsPublic || p.GetIndexParameters().Length != 0) return null;
            return IsStubType(p.DeclaringType) ? p : null;
        }

        // ------------------------------------------------------------------ creating instances

        internal static object CreateInstance(Type t)
        {
            if (t.IsValueType) return Activator.CreateInstance(t);
            ConstructorInfo ctor = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (ctor != null) return ctor.Invoke(null);
            return RuntimeHelpers.GetUninitializedObject(t);
        }

        // ------------------------------------------------------------------ type lookup

        internal static Type FindType(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            if (s_Types.TryGetValue(name, out Type cached)) return cached;
            Type found = LookupType(name);
            if (found != null) s_Types[name] = found;
            return found;
        }

        private static Type LookupType(string name)
        {
            if (name == "GameObject") return typeof(GameObject);
            Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
            foreach (Assembly a in assemblies)
            {
                Type t = a.GetType(name, false);
                if (t != null) return t;
            }
            // Nested types written with dots: Outer.Inner -> Outer+Inner.
            int dot = name.LastIndexOf('.');
            while (dot > 0)
            {
                string nested = name.Substring(0, dot) + "+" + name.Substring(dot + 1).Replace('.', '+');
                foreach (Assembly a in assemblies)
                {
                    Type t = a.GetType(nested, false);
                    if (t != null) return t;
                }
                dot = name.LastIndexOf('.', dot - 1);
            }
            Type unique = null;
            int count = 0;
            foreach (Assembly a in assemblies)
            {
                if (a.IsDynamic) continue;
                Type[] types;
                try { types = a.GetTypes(); }
                catch (ReflectionTypeLoadException e) { types = e.Types.Where(x => x != null).ToArray(); }
                foreach (Type t in types)
                {
                    if (t.Name == name && t.FullName != unique?.FullName)
                    {
                        unique = t;
                        count++;
                    }
                }
            }
            return count == 1 ? unique : null;
        }

        // ------------------------------------------------------------------ post-deserialization walk (loader)

        // Unity never leaves serialized arrays, lists or [Serializable] class fields null, and the loader runs
        // OnBeforeSerialize then OnAfterDeserialize on every receiver (inner values first, structs written back).
        internal static void AfterFill(object target)
        {
            WalkFields(target, 0);
            Callbacks(target);
        }

        private static void WalkFields(object boxed, int depth)
        {
            foreach (FieldInfo f in Fields(boxed.GetType()))
            {
                if (f.FieldType.IsValueType && IsSimple(f.FieldType)) continue;
                object value = f.GetValue(boxed);
                object after = WalkValue(value, f.FieldType, depth + 1);
                if (!ReferenceEquals(value, after) || f.FieldType.IsValueType) f.SetValue(boxed, after);
            }
        }

        private static object WalkValue(object value, Type t, int depth)
        {
            if (IsSimple(t) || typeof(Object).IsAssignableFrom(t) || (t.IsValueType && IsStubType(t))) return value;
            if (t.IsArray || IsList(t))
            {
                Type e = ElementType(t);
                if (value == null) return t.IsArray ? Array.CreateInstance(e, 0) : Activator.CreateInstance(t);
                if (IsSimple(e) || typeof(Object).IsAssignableFrom(e)) return value;
                IList list = (IList)value;
                for (int i = 0; i < list.Count; i++) list[i] = WalkValue(list[i], e, depth);
                return value;
            }
            if (depth > MaxDepth) return value;
            if (value == null)
            {
                if (t.IsValueType || !IsSerializableComposite(t)) return value;
                value = CreateInstance(t);
            }
            WalkFields(value, depth);
            Callbacks(value);
            return value;
        }

        private static void Callbacks(object value)
        {
            if (value is ISerializationCallbackReceiver r)
            {
                r.OnBeforeSerialize();
                r.OnAfterDeserialize();
            }
        }

        // ------------------------------------------------------------------ copy (Instantiate)

        // Copies the serialized fields of src into dst (same type; structs boxed), remapping Object references.
        internal static void CopyFields(object src, object dst, IDictionary<Object, Object> remap, int depth)
        {
            foreach (FieldInfo f in Fields(src.GetType()))
            {
                object value = f.GetValue(src);
                f.SetValue(dst, CopyValue(value, f.FieldType, remap, depth + 1));
            }
        }

        internal static object CopyValue(object value, Type t, IDictionary<Object, Object> remap, int depth)
        {
            if (IsSimple(t)) return value;
            if (typeof(Object).IsAssignableFrom(t))
            {
                Object o = value as Object;
                if (!ReferenceEquals(o, null) && remap.TryGetValue(o, out Object mapped)) return mapped;
                return value;
            }
            if (t.IsArray || IsList(t))
            {
                Type e = ElementType(t);
                IList src = (IList)value;
                int n = src?.Count ?? 0;
                if (t.IsArray)
                {
                    Array arr = Array.CreateInstance(e, n);
                    for (int i = 0; i < n; i++) arr.SetValue(CopyValue(src[i], e, remap, depth), i);
                    return arr;
                }
                IList list = (IList)Activator.CreateInstance(t);
                for (int i = 0; i < n; i++) list.Add(CopyValue(src[i], e, remap, depth));
                return list;
            }
            if (t.IsValueType && IsStubType(t)) return value;
            if (depth > MaxDepth) return t.IsValueType ? Activator.CreateInstance(t) : null;
            if (value == null)
            {
                if (t.IsValueType) return Activator.CreateInstance(t);
                object fresh = CreateInstance(t);
                AfterCopy(fresh, depth);
                return fresh;
            }
            // Unity serializes by the declared type (no polymorphism).
            Type concrete = value.GetType() == t || t.IsValueType ? value.GetType() : t;
            if (value is ISerializationCallbackReceiver before) before.OnBeforeSerialize();
            object copy = CreateInstance(concrete);
            CopyFields(value, copy, remap, depth);
            if (copy is ISerializationCallbackReceiver after) after.OnAfterDeserialize();
            return copy;
        }

        // A serialized [Serializable] class field that was null comes out as a fresh instance with its nested defaults.
        private static void AfterCopy(object fresh, int depth)
        {
            WalkFields(fresh, depth);
            if (fresh is ISerializationCallbackReceiver r) r.OnAfterDeserialize();
        }
    }
}
