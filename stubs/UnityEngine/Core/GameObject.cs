// Stand-in for Unity's engine (UnityEngine): GameObject — components, activation, hierarchy lookups, scene membership.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// This stub only has RequireReceiver. Unity's enum also has DontRequireReceiver (value 1).
    /// </summary>
    public enum SendMessageOptions
    {
        RequireReceiver = 0,
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal Transform m_Transform;
        internal bool m_ActiveSelf = true;
        // False for dormant (asset) objects: no messages, in no scene, not found.
        internal bool m_Live;
        // Set on root objects only: the scene the root lives in.
        internal SceneData m_Scene;
        private string m_Tag = "Untagged";

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            m_Live = !Host.IsDormant;
            m_Transform = (Transform)Component.Create(this, typeof(Transform));
            if (m_Live) SceneManager.AddRootInternal(SceneManager.ActiveSceneData, this);
        }

        public Transform transform => m_Transform;

        /// <summary>
        /// This stub stores any int as the layer. Unity only accepts layers 0 to 31 and logs an
        /// error for any other value.
        /// </summary>
        public int layer { get; set; }

        public string tag
        {
            get => m_Tag;
            // This stub accepts any non-empty string as a tag and turns null or empty into
            // "Untagged". Unity rejects a tag that is not defined in the Tag Manager with an
            // error.
            set => m_Tag = string.IsNullOrEmpty(value) ? "Untagged" : value;
        }

        // ---------------------------------------------------------------- activation

        public bool activeSelf => m_ActiveSelf;

        public bool activeInHierarchy
        {
            get
            {
                if (!m_ActiveSelf) return false;
                Transform p = m_Transform.m_Parent;
                return p == null || p.gameObject.activeInHierarchy;
            }
        }

        public bool active
        {
            get => activeInHierarchy;
            set => SetActive(value);
        }

        public void SetActive(bool value)
        {
            if (m_Destroyed) return;
            if (m_ActiveSelf == value) return;
            bool was = activeInHierarchy;
            m_ActiveSelf = value;
            bool now = activeInHierarchy;
            if (!m_Live || was == now) return;
            if (now) Host.Activate(this);
            else Host.Deactivate(this);
        }

        public void SetActiveRecursively(bool state)
        {
            if (state)
            {
                for (int i = 0; i < m_Transform.m_Children.Count; i++) m_Transform.m_Children[i].gameObject.SetActiveRecursively(true);
                SetActive(true);
            }
            else
            {
                SetActive(false);
                for (int i = 0; i < m_Transform.m_Children.Count; i++) m_Transform.m_Children[i].gameObject.SetActiveRecursively(false);
            }
        }

        // ---------------------------------------------------------------- components

        public Component AddComponent(Type componentType)
        {
            if (m_Destroyed) return null;
            if (componentType == null || !typeof(Component).IsAssignableFrom(componentType))
            {
                Debug.LogError("AddComponent asking for invalid type " + (componentType == null ? "null" : componentType.FullName));
                return null;
            }
            if (componentType.IsAbstract || componentType.IsInterface)
            {
                Debug.LogError("Cannot add component of abstract type " + componentType.FullName);
                return null;
            }
            if (componentType == typeof(Transform)) return m_Transform;
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                if (componentType.IsInstanceOfType(m_Transform)) return m_Transform;
                return ReplaceTransform(componentType);
            }
            // In this stub, required components are added only while the object is live and no
            // dormant scope is open, so asset objects built under Host.Dormant do not get them.
            // Unity adds them to any game object.
            if (m_Live && !Host.IsDormant) AddRequiredComponents(componentType);

            Component c = Component.Create(this, componentType);
            if (c == null) return null;
            if (m_Live && activeInHierarchy && c is Behaviour b) Host.AwakeAndEnable(b);
            return c;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        private void AddRequiredComponents(Type componentType)
        {
            foreach (RequireComponent attr in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                // Only the first type of each RequireComponent attribute is added here. Unity's
                // attribute also adds its second and third types.
                AddIfMissing(attr.m_Type0);
            }
        }

        private void AddIfMissing(Type req)
        {
            if (req == null || req.IsAbstract || !typeof(Component).IsAssignableFrom(req)) return;
            if (GetComponent(req) == null) AddComponent(req);
        }

        private Transform ReplaceTransform(Type type)
        {
            Transform old = m_Transform;
            Transform t = (Transform)Component.Create(this, type, insertAt: 0);
            m_Components.Remove(old);
            t.CopyFrom(old);
            m_Transform = t;
            old.m_Destroyed = true;
            return t;
        }

        public Component GetComponent(Type type)
        {
            if (type == null) return null;
            foreach (Component c in m_Components)
            {
                if (IsAlive(c) && type.IsInstanceOfType(c)) return c;
            }
            return null;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        public Component[] GetComponents(Type type)
        {
            List<Component> list = new List<Component>();
            CollectOwn(type, list);
            return list.ToArray();
        }

        public T[] GetComponents<T>() => Cast<T>(GetComponents(typeof(T)));

        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            return FindInChildren(this, type, includeInactive);
        }

        public T GetComponentInChildren<T>() => (T)(object)GetComponentInChildren(typeof(T), false);

        public Component[] GetComponentsInChildren(Type type, bool includeInactive)
        {
            List<Component> list = new List<Component>();
            CollectInChildren(this, type, includeInactive, list);
            return list.ToArray();
        }

        public T[] GetComponentsInChildren<T>() => Cast<T>(GetComponentsInChildren(typeof(T), false));
        public T[] GetComponentsInChildren<T>(bool includeInactive) => Cast<T>(GetComponentsInChildren(typeof(T), includeInactive));

        public Component GetComponentInParent(Type type, bool includeInactive)
        {
            for (Transform t = m_Transform; t != null; t = t.m_Parent)
            {
                GameObject go = t.gameObject;
                if (!includeInactive && !go.activeInHierarchy) continue;
                Component c = go.GetComponent(type);
                if (c != null) return c;
            }
            return null;
        }

        public T GetComponentInParent<T>() => (T)(object)GetComponentInParent(typeof(T), false);

        private void CollectOwn(Type type, List<Component> list)
        {
            foreach (Component c in m_Components)
            {
                if (IsAlive(c) && type.IsInstanceOfType(c)) list.Add(c);
            }
        }

        private static Component FindInChildren(GameObject go, Type type, bool includeInactive)
        {
            if (!includeInactive && !go.activeInHierarchy) return null;
            Component c = go.GetComponent(type);
            if (c != null) return c;
            List<Transform> children = go.m_Transform.m_Children;
            for (int i = 0; i < children.Count; i++)
            {
                c = FindInChildren(children[i].gameObject, type, includeInactive);
                if (c != null) return c;
            }
            return null;
        }

        private static void CollectInChildren(GameObject go, Type type, bool includeInactive, List<Component> list)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            go.CollectOwn(type, list);
            List<Transform> children = go.m_Transform.m_Children;
            for (int i = 0; i < children.Count; i++) CollectInChildren(children[i].gameObject, type, includeInactive, list);
        }

        internal static T[] Cast<T>(Component[] array)
        {
            T[] result = new T[array.Length];
            for (int i = 0; i < array.Length; i++) result[i] = (T)(object)array[i];
            return result;
        }

        // ---------------------------------------------------------------- messages

        public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options, false);
        public void SendMessage(string methodName, object value, SendMessageOptions options) => SendMessage(methodName, value, options, true);

        private void SendMessage(string methodName, object value, SendMessageOptions options, bool hasArg)
        {
            bool received = false;
            foreach (Component c in m_Components.ToArray())
            {
                if (!IsAlive(c) || !(c is MonoBehaviour)) continue;
                if (Messages.SendWithArg(c, methodName, value, hasArg)) received = true;
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        // ---------------------------------------------------------------- finding

        public static GameObject Find(string name)
        {
            if (name == null) return null;
            if (name.Contains("/"))
            {
                bool rooted = name.StartsWith("/");
                string path = rooted ? name.Substring(1) : name;
                int slash = path.IndexOf('/');
                string first = slash < 0 ? path : path.Substring(0, slash);
                string rest = slash < 0 ? null : path.Substring(slash + 1);
                foreach (GameObject root in SceneManager.AllLiveRoots())
                {
                    if (!root.activeInHierarchy || root.name != first) continue;
                    Transform t = rest == null ? root.transform : root.transform.Find(rest);
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
                return null;
            }
            foreach (Object o in FindAll(typeof(GameObject), false))
            {
                if (o.name == name) return (GameObject)o;
            }
            return null;
        }

        // ---------------------------------------------------------------- destruction

        internal override void DestroyNow()
        {
            if (m_Destroyed) return;
            if (m_Live && activeInHierarchy) Host.Deactivate(this);
            Transform parent = m_Transform.m_Parent;
            DestroyTree(this);
            if (parent != null) parent.m_Children.Remove(m_Transform);
            m_Transform.m_Parent = null;
            if (m_Scene != null) SceneManager.RemoveRootInternal(this);
        }

        private static void DestroyTree(GameObject go)
        {
            // As in Unity, a component can still reach its siblings in OnDestroy.
            Component[] components = go.m_Components.ToArray();
            foreach (Component c in components)
            {
                if (IsAlive(c)) c.SendOnDestroy();
            }
            foreach (Component c in components)
            {
                if (IsAlive(c)) c.DestroyComponent(fromGameObject: true);
            }
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
            {
                DestroyTree(child.gameObject);
            }
            go.m_Destroyed = true;
        }
    }
}
