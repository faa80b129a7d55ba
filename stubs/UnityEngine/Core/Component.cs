// Stand-in for Unity's engine (UnityEngine): Component, Behaviour and MonoBehaviour (messages, coroutines, Invoke).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Component : Object
    {
        [ThreadStatic] private static GameObject s_Constructing;

        internal GameObject m_GameObject;

        /// <summary>
        /// A component created with new outside Create gets a null gameObject here and no warning,
        /// whereas Unity warns against creating a MonoBehaviour with new.
        /// </summary>
        public Component()
        {
            m_GameObject = s_Constructing;
            s_Constructing = null;
        }

        internal static Component Create(GameObject go, Type type, int insertAt = -1)
        {
            GameObject previous = s_Constructing;
            s_Constructing = go;
            Component c;
            try
            {
                c = (Component)Activator.CreateInstance(type, true);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return null;
            }
            finally
            {
                s_Constructing = previous;
            }
            c.m_GameObject = go;
            if (insertAt >= 0) go.m_Components.Insert(insertAt, c);
            else go.m_Components.Add(c);
            return c;
        }

        internal bool m_Live => m_GameObject != null && m_GameObject.m_Live;

        public GameObject gameObject => m_GameObject;
        public Transform transform => m_GameObject?.m_Transform;

        internal override string GetNameInternal() => m_GameObject != null ? m_GameObject.name : base.GetNameInternal();

        internal override void SetNameInternal(string value)
        {
            if (m_GameObject != null) m_GameObject.name = value;
            else base.SetNameInternal(value);
        }

        public T GetComponent<T>() => m_GameObject.GetComponent<T>();
        public T[] GetComponentsInChildren<T>() => m_GameObject.GetComponentsInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive) => m_GameObject.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => m_GameObject.GetComponentInParent<T>();

        internal override void DestroyNow() => DestroyComponent(fromGameObject: false);

        // OnDisable (if enabled) and OnDestroy (if awoken), stops its coroutines, detaches it from its GameObject.
        internal virtual void DestroyComponent(bool fromGameObject)
        {
            if (m_Destroyed) return;
            SendOnDestroy();
            if (!fromGameObject && m_GameObject != null) m_GameObject.m_Components.Remove(this);
            m_Destroyed = true;
        }

        // Once only: a GameObject sends it to all its components before any of them is gone.
        internal void SendOnDestroy()
        {
            if (!(this is Behaviour b) || b.m_DestroySent) return;
            b.m_DestroySent = true;
            Host.DisableAndStopCoroutines(b);
            if (b.m_Awoken && m_Live) Messages.Send(b, "OnDestroy");
        }
    }

    public class Behaviour : Component
    {
        internal bool m_Enabled = true;
        internal bool m_Awoken;
        internal bool m_EnableCalled;
        internal bool m_Started;
        internal bool m_DestroySent;

        public bool enabled
        {
            get => m_Enabled;
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (m_Destroyed || !m_Live || !m_Awoken || !m_GameObject.activeInHierarchy) return;
                if (value) Host.CallOnEnable(this);
                else Host.CallOnDisable(this);
            }
        }

        /// <summary>
        /// This is true only once OnEnable has been called and the component is not destroyed,
        /// rather than being computed from enabled and activeInHierarchy as Unity describes it.
        /// </summary>
        public bool isActiveAndEnabled => !m_Destroyed && m_EnableCalled;
    }

    public class MonoBehaviour : Behaviour
    {
        public bool useGUILayout { get; set; } = true;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null)
            {
                Debug.LogError("StartCoroutine: routine is null");
                return null;
            }
            return CoroutineScheduler.Start(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null, false);
        public Coroutine StartCoroutine(string methodName, object value) => StartCoroutine(methodName, value, true);

        private Coroutine StartCoroutine(string methodName, object value, bool hasArg)
        {
            MethodInfo m = Messages.FindForSend(GetType(), methodName);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            IEnumerator routine;
            try
            {
                routine = (IEnumerator)m.Invoke(this, Messages.ArgsFor(m, value, hasArg));
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e, this);
                return null;
            }
            if (routine == null) return null;
            return CoroutineScheduler.Start(this, routine, methodName);
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine == null) return;
            if (routine.m_Owner == this) CoroutineScheduler.Stop(routine);
        }

        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine c in CoroutineScheduler.Of(this))
            {
                if (c.m_MethodName == methodName) CoroutineScheduler.Stop(c);
            }
        }

        public void Invoke(string methodName, float time) => Host.AddInvoke(this, methodName, time);
    }
}
