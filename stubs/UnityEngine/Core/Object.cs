// Stand-in for Unity's engine (UnityEngine): Object — identity, name, fake-null after Destroy, Destroy/DontDestroyOnLoad, Find*.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public partial class Object
    {
        private static int s_NextInstanceId;

        private readonly int m_InstanceId;
        private string m_Name = string.Empty;

        // True once Destroy has taken effect (or DestroyImmediate): the object compares equal to null.
        internal bool m_Destroyed;
        // True from Destroy until it takes effect at the end of the frame.
        internal bool m_DestroyPending;

        public Object()
        {
            m_InstanceId = --s_NextInstanceId;
        }

        public string name
        {
            get => GetNameInternal();
            set => SetNameInternal(value);
        }

        internal virtual string GetNameInternal() => m_Name;
        internal virtual void SetNameInternal(string value) => m_Name = value ?? string.Empty;

        public override int GetHashCode() => m_InstanceId;

        public override bool Equals(object other)
        {
            if (other != null && !(other is Object)) return false;
            return CompareBaseObjects(this, (Object)other);
        }

        public override string ToString()
        {
            if (m_Destroyed) return "null";
            return name + " (" + GetType().FullName + ")";
        }

        internal static bool IsAlive(Object o) => !ReferenceEquals(o, null) && !o.m_Destroyed;

        private static bool CompareBaseObjects(Object a, Object b)
        {
            bool aNull = !IsAlive(a);
            bool bNull = !IsAlive(b);
            if (aNull && bNull) return true;
            if (aNull || bNull) return false;
            return ReferenceEquals(a, b);
        }

        public static bool operator ==(Object x, Object y) => CompareBaseObjects(x, y);
        public static bool operator !=(Object x, Object y) => !CompareBaseObjects(x, y);
        public static implicit operator bool(Object exists) => IsAlive(exists);

        // ---------------------------------------------------------------- destruction

        public static void Destroy(Object obj) => Destroy(obj, 0f);

        public static void Destroy(Object obj, float t)
        {
            if (!IsAlive(obj)) return;
            if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                return;
            }
            if (t > 0f)
            {
                Host.ScheduleDestroy(obj, t);
                return;
            }
            if (obj.m_DestroyPending) return;
            obj.m_DestroyPending = true;
            Host.QueueDestroy(obj);
        }

        // Runs the engine side of destruction (messages, detaching); overridden by GameObject, Component, ScriptableObject.
        internal virtual void DestroyNow()
        {
            m_Destroyed = true;
        }

        public static void DontDestroyOnLoad(Object target)
        {
            if (!IsAlive(target)) return;
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go == null) return;
            if (!go.m_Live) return;
            if (go.transform.parent != null)
            {
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
                return;
            }
            SceneManager.MoveRoot(go, SceneManager.DontDestroyOnLoadScene);
        }

        // ---------------------------------------------------------------- finding

        public static Object FindObjectOfType(Type type)
        {
            foreach (Object o in FindAll(type, false)) return o;
            return null;
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            List<Object> list = FindAll(type, false);
            Array result = Array.CreateInstance(typeof(Object).IsAssignableFrom(type) ? type : typeof(Object), list.Count);
            for (int i = 0; i < list.Count; i++) result.SetValue(list[i], i);
            return (Object[])result;
        }

        public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType<T>(false);

        public static T[] FindObjectsOfType<T>(bool includeInactive) where T : Object
        {
            List<Object> list = FindAll(typeof(T), includeInactive);
            T[] result = new T[list.Count];
            for (int i = 0; i < list.Count; i++) result[i] = (T)list[i];
            return result;
        }

        // Live objects of the given type (class or interface): GameObjects and components in loaded scenes
        // (active ones only unless includeInactive), and live ScriptableObjects.
        internal static List<Object> FindAll(Type type, bool includeInactive)
        {
            List<Object> result = new List<Object>();
            bool wantGameObjects = type.IsAssignableFrom(typeof(GameObject));
            foreach (GameObject root in SceneManager.AllLiveRoots())
            {
                CollectFrom(root, type, wantGameObjects, includeInactive, result);
            }
            foreach (ScriptableObject so in Host.s_LiveScriptableObjects)
            {
                if (IsAlive(so) && type.IsInstanceOfType(so)) result.Add(so);
            }
            return result;
        }

        private static void CollectFrom(GameObject go, Type type, bool wantGameObjects, bool includeInactive, List<Object> result)
        {
            if (!IsAlive(go)) return;
            if (!includeInactive && !go.activeSelf) return;
            if (wantGameObjects && type.IsInstanceOfType(go)) result.Add(go);
            foreach (Component c in go.m_Components)
            {
                if (IsAlive(c) && type.IsInstanceOfType(c)) result.Add(c);
            }
            Transform t = go.transform;
            for (int i = 0; i < t.m_Children.Count; i++)
            {
                CollectFrom(t.m_Children[i].gameObject, type, wantGameObjects, includeInactive, result);
            }
        }
    }
}
