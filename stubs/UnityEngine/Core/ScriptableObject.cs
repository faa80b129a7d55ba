// Stand-in for Unity's engine (UnityEngine): ScriptableObject — Awake/OnEnable when created live, OnDisable/OnDestroy on Destroy.
using System;
using System.Reflection;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        internal bool m_Live;
        internal bool m_EnableCalled;

        public ScriptableObject() { }

        public static ScriptableObject CreateInstance(Type type)
        {
            if (type == null || !typeof(ScriptableObject).IsAssignableFrom(type) || type.IsAbstract)
            {
                Debug.LogError("ScriptableObject.CreateInstance: invalid type " + (type == null ? "null" : type.FullName));
                return null;
            }
            ScriptableObject so;
            try
            {
                so = (ScriptableObject)Activator.CreateInstance(type, true);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
            if (!Host.IsDormant) Host.BringAlive(so);
            return so;
        }

        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));

        internal override void DestroyNow()
        {
            if (m_Destroyed) return;
            if (m_EnableCalled)
            {
                m_EnableCalled = false;
                Messages.Send(this, "OnDisable");
            }
            if (m_Live) Messages.Send(this, "OnDestroy");
            Host.s_LiveScriptableObjects.Remove(this);
            m_Destroyed = true;
        }
    }
}
