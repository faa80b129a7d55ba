// Stand-in for Unity's engine (UnityEngine): Animator (parameters, current state, a small state machine read from a
// RuntimeAnimatorController asset, animation events by name), AnimatorStateInfo, StateMachineBehaviour.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// Only UnscaledTime is named here; Unity also has Normal (0) and AnimatePhysics (1). The
    /// default value 0 of updateMode therefore has no name in this stub, and TickFrame reads it as
    /// scaled Time.deltaTime.
    /// </summary>
    public enum AnimatorUpdateMode
    {
        UnscaledTime = 2,
    }

    // Asset: { "defaultState": "Idle", "states": [ { "name", "length", "next", "events": ["Method" | "Method(arg)"] } ],
    //          "triggers": [ { "trigger", "state", "from" } ], "behaviours": ["Full.Type.Name"] }.
    // A state of length > 0 ends after length seconds: its events are sent to the Animator's GameObject (SendMessage),
    // then `next` is entered. A trigger enters its state (from any state, or only from `from`) and is consumed.
    // Behaviours (StateMachineBehaviour types) get OnStateEnter/OnStateExit for every state.
    public class RuntimeAnimatorController : Object
    {
        [Serializable]
        public class State
        {
            public string name;
            public float length;
            public string next;
            public string[] events;
        }

        [Serializable]
        public class Transition
        {
            public string trigger;
            public string state;
            public string from;
        }

        public string defaultState;
        public State[] states = new State[0];
        public Transition[] triggers = new Transition[0];
        public string[] behaviours = new string[0];

        internal State FindState(string stateName)
        {
            if (states == null || stateName == null) return null;
            foreach (State s in states)
            {
                if (s != null && s.name == stateName) return s;
            }
            return null;
        }
    }

    public class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public struct AnimatorStateInfo
    {
        private readonly string m_Name;
        private readonly float m_NormalizedTime;
        private readonly float m_Length;

        internal AnimatorStateInfo(string name, float normalizedTime, float length)
        {
            m_Name = name;
            m_NormalizedTime = normalizedTime;
            m_Length = length;
        }

        public bool IsName(string name)
        {
            if (m_Name == null || name == null) return false;
            return name == m_Name || name == "Base Layer." + m_Name;
        }

        public int shortNameHash => m_Name == null ? 0 : Animator.StringToHash(m_Name);
        public float normalizedTime => m_NormalizedTime;
        public float length => m_Length;
    }

    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;

        /// <summary>
        /// SetBool writes its values here, but nothing in this stub reads them. Unlike in Unity, a
        /// bool parameter never drives a transition; only the triggers listed in the controller do.
        /// </summary>
        private readonly Dictionary<int, object> m_Parameters = new Dictionary<int, object>();
        private readonly List<int> m_Triggers = new List<int>();
        private string m_State;
        private float m_Elapsed;
        private float m_Length;
        private bool m_EnterPending;
        private bool m_Ended;
        private RuntimeAnimatorController m_BehavioursFor;
        private StateMachineBehaviour[] m_Behaviours = new StateMachineBehaviour[0];

        public float speed { get; set; } = 1f;
        public AnimatorUpdateMode updateMode { get; set; }
        public bool keepAnimatorControllerStateOnDisable { get; set; }

        // ------------------------------------------------------------ hashing

        private static readonly uint[] s_Crc = BuildCrc();

        private static uint[] BuildCrc()
        {
            uint[] table = new uint[256];
            for (uint i = 0; i < 256; i++)
            {
                uint c = i;
                for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                table[i] = c;
            }
            return table;
        }

        // CRC-32 of the UTF-8 name, as Unity does: stable across processes.
        public static int StringToHash(string name)
        {
            if (name == null) return 0;
            uint crc = 0xFFFFFFFFu;
            foreach (byte b in Encoding.UTF8.GetBytes(name)) crc = s_Crc[(crc ^ b) & 0xFF] ^ (crc >> 8);
            return (int)(crc ^ 0xFFFFFFFFu);
        }

        // ------------------------------------------------------------ parameters

        public void SetBool(string name, bool value) => m_Parameters[StringToHash(name)] = value;

        public void SetTrigger(string name) => SetTrigger(StringToHash(name));

        public void SetTrigger(int id)
        {
            if (!m_Triggers.Contains(id)) m_Triggers.Add(id);
            // Unity applies a trigger at the next animator update. Here an active animator
            // evaluates it at once, so the state can change, and OnStateEnter can run, inside this
            // call.
            if (isActiveAndEnabled) EvaluateTriggers();
        }

        // ------------------------------------------------------------ states

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            // layerIndex is ignored because there is a single layer. Once a state has ended,
            // m_Elapsed stops growing, so normalizedTime stays near 1, whereas Unity keeps
            // counting past 1.
            float normalized = m_Length > 0f ? m_Elapsed / m_Length : (m_State == null ? 0f : 1f);
            return new AnimatorStateInfo(m_State, normalized, m_Length);
        }

        /// <summary>
        /// Always false here because states switch at once with no blend time; Unity reports true
        /// during a transition that has a duration.
        /// </summary>
        public bool IsInTransition(int layerIndex) => false;

        public void Play(string stateName) => Play(stateName, -1, float.NegativeInfinity);

        public void Play(string stateName, int layer, float normalizedTime)
        {
            // The layer argument is ignored, and the state is entered at once, with OnStateEnter
            // sent within this call; Unity applies Play at the next update. A name that is not
            // found in the controller still becomes the current state with length 0, whereas Unity
            // logs a warning that the state could not be found.
            if (stateName == null) return;
            int dot = stateName.LastIndexOf('.');
            string shortName = stateName.StartsWith("Base Layer.") ? stateName.Substring(dot + 1) : stateName;
            EnterState(shortName, float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime);
        }

        public T[] GetBehaviours<T>() where T : StateMachineBehaviour
        {
            List<T> list = new List<T>();
            foreach (StateMachineBehaviour b in Behaviours())
            {
                if (b is T t) list.Add(t);
            }
            return list.ToArray();
        }

        private StateMachineBehaviour[] Behaviours()
        {
            RuntimeAnimatorController c = runtimeAnimatorController;
            if (c == m_BehavioursFor) return m_Behaviours;
            m_BehavioursFor = c;
            List<StateMachineBehaviour> list = new List<StateMachineBehaviour>();
            if (c != null && c.behaviours != null)
            {
                foreach (string typeName in c.behaviours)
                {
                    Type t = EngineTypes.Find(typeName);
                    if (t == null || !typeof(StateMachineBehaviour).IsAssignableFrom(t))
                    {
                        Debug.LogWarning("Animator: unknown StateMachineBehaviour type " + typeName);
                        continue;
                    }
                    if (ScriptableObject.CreateInstance(t) is StateMachineBehaviour b) list.Add(b);
                }
            }
            m_Behaviours = list.ToArray();
            return m_Behaviours;
        }

        // ------------------------------------------------------------ engine side

        private void OnEnable()
        {
            EnterDefaultState();
            EvaluateTriggers();
        }

        private void OnDisable()
        {
            if (!keepAnimatorControllerStateOnDisable)
            {
                FlushPendingEnter();
                if (m_State != null && runtimeAnimatorController != null) NotifyExit();
                m_State = null;
            }
        }

        private void EnterDefaultState()
        {
            RuntimeAnimatorController c = runtimeAnimatorController;
            if (c == null || string.IsNullOrEmpty(c.defaultState)) return;
            if (m_State != null) return;
            RuntimeAnimatorController.State s = c.FindState(c.defaultState);
            m_State = c.defaultState;
            m_Elapsed = 0f;
            m_Ended = false;
            m_Length = s != null ? s.length : 0f;
            // OnStateEnter is sent at the first animator update, as in Unity.
            m_EnterPending = true;
        }

        private void EnterState(string stateName, float normalizedTime)
        {
            RuntimeAnimatorController c = runtimeAnimatorController;
            RuntimeAnimatorController.State s = c?.FindState(stateName);
            FlushPendingEnter();
            if (m_State != null && c != null) NotifyExit();
            m_State = s != null ? s.name : stateName;
            m_Length = s != null ? s.length : 0f;
            m_Elapsed = m_Length * normalizedTime;
            m_Ended = false;
            if (c != null) NotifyEnter();
        }

        private void FlushPendingEnter()
        {
            if (!m_EnterPending) return;
            m_EnterPending = false;
            if (m_State != null && runtimeAnimatorController != null) NotifyEnter();
        }

        private void NotifyEnter()
        {
            AnimatorStateInfo info = new AnimatorStateInfo(m_State, 0f, m_Length);
            foreach (StateMachineBehaviour b in Behaviours())
            {
                try { b.OnStateEnter(this, info, 0); }
                catch (Exception e) { Debug.LogException(e, this); }
            }
        }

        private void NotifyExit()
        {
            AnimatorStateInfo info = GetCurrentAnimatorStateInfo(0);
            foreach (StateMachineBehaviour b in Behaviours())
            {
                try { b.OnStateExit(this, info, 0); }
                catch (Exception e) { Debug.LogException(e, this); }
            }
        }

        // Fires at most one transition: the first trigger definition whose trigger is set and whose `from` matches.
        private void EvaluateTriggers()
        {
            RuntimeAnimatorController c = runtimeAnimatorController;
            if (c == null || c.triggers == null || m_Triggers.Count == 0) return;
            foreach (RuntimeAnimatorController.Transition t in c.triggers)
            {
                if (t == null || string.IsNullOrEmpty(t.trigger)) continue;
                int id = StringToHash(t.trigger);
                if (!m_Triggers.Contains(id)) continue;
                if (!string.IsNullOrEmpty(t.from) && t.from != m_State) continue;
                m_Triggers.Remove(id);
                EnterState(t.state, 0f);
                return;
            }
        }

        // One animator update (Host calls it every frame for enabled animators, after coroutines).
        internal void TickFrame()
        {
            if (!isActiveAndEnabled) return;
            float deltaTime = updateMode == AnimatorUpdateMode.UnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime;
            RuntimeAnimatorController c = runtimeAnimatorController;
            if (c == null) return;
            if (m_State == null) EnterDefaultState();
            FlushPendingEnter();
            EvaluateTriggers();
            if (m_State == null || m_Length <= 0f || m_Ended) return;
            m_Elapsed += deltaTime * speed;
            if (m_Elapsed < m_Length) return;
            m_Ended = true;

            string ended = m_State;
            RuntimeAnimatorController.State s = c.FindState(ended);
            if (s?.events != null)
            {
                foreach (string ev in s.events)
                {
                    if (string.IsNullOrEmpty(ev)) continue;
                    SendAnimationEvent(ev);
                    if (!isActiveAndEnabled || m_State != ended) return;
                }
            }
            if (s != null && !string.IsNullOrEmpty(s.next) && m_State == ended) EnterState(s.next, 0f);
            EvaluateTriggers();
        }

        private void SendAnimationEvent(string ev)
        {
            string method = ev;
            string arg = null;
            int open = ev.IndexOf('(');
            if (open > 0 && ev.EndsWith(")"))
            {
                method = ev.Substring(0, open).Trim();
                arg = ev.Substring(open + 1, ev.Length - open - 2);
            }
            // The argument is always passed as a string, whereas a Unity animation event can carry
            // a float, int, string or object parameter.
            if (arg != null) gameObject.SendMessage(method, arg, SendMessageOptions.RequireReceiver);
            else gameObject.SendMessage(method, SendMessageOptions.RequireReceiver);
        }
    }
}
