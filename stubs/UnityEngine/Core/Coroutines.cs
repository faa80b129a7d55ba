// Stand-in for Unity's engine (UnityEngine): coroutines — YieldInstruction, Coroutine, WaitForSeconds(Realtime), CustomYieldInstruction, AsyncOperation (+ awaiter) and the scheduler.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal enum WaitKind { None, NextFrame, Seconds, Coroutine, AsyncOperation, EndOfFrame, FixedUpdate }

        internal MonoBehaviour m_Owner;
        internal string m_MethodName;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        // The frame each nested enumerator was started in.
        internal readonly Stack<int> m_StartFrames = new Stack<int>();
        internal bool m_Done;
        internal bool m_Running;
        internal WaitKind m_Wait;
        internal int m_YieldFrame;
        internal double m_ResumeAt;
        internal Coroutine m_WaitCoroutine;
        internal AsyncOperation m_WaitOperation;

        internal Coroutine() { }
    }

    public class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;

        public WaitForSeconds(float seconds)
        {
            m_Seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        private double m_WaitUntil = -1;

        public WaitForSecondsRealtime(float time)
        {
            waitTime = time;
        }

        public float waitTime { get; set; }

        public override bool keepWaiting
        {
            get
            {
                if (m_WaitUntil < 0) m_WaitUntil = Time.s_Unscaled + waitTime;
                bool wait = Time.s_Unscaled < m_WaitUntil - 1e-6;
                if (!wait) m_WaitUntil = -1;
                return wait;
            }
        }

        public override void Reset() => m_WaitUntil = -1;
    }

    public class AsyncOperation : YieldInstruction
    {
        private bool m_IsDone;
        private float m_Progress;
        private Action<AsyncOperation> m_Completed;
        internal Func<bool> m_ReadyWhen;
        // Runs just before the operation reports done (e.g. a scene load brings its objects alive).
        internal Action m_BeforeComplete;

        public bool isDone => m_IsDone;
        public bool allowSceneActivation { get; set; } = true;

        public event Action<AsyncOperation> completed
        {
            add
            {
                if (m_IsDone) InvokeSafe(value);
                else m_Completed += value;
            }
            remove => m_Completed -= value;
        }

        /// <summary>
        /// Progress is recorded here, but this stub has no public progress property, unlike Unity's
        /// AsyncOperation.progress.
        /// </summary>
        internal void SetProgress(float value) => m_Progress = value;

        // Completes during the frame in which ready() first returns true (checked after Update each frame).
        internal void CompleteWhen(Func<bool> ready)
        {
            m_ReadyWhen = ready;
            Host.s_PendingOperations.Add(this);
        }

        internal void Complete()
        {
            if (m_IsDone) return;
            Host.s_PendingOperations.Remove(this);
            if (m_BeforeComplete != null)
            {
                try { m_BeforeComplete(); }
                catch (Exception e) { Debug.LogException(e); }
            }
            m_IsDone = true;
            m_Progress = 1f;
            Action<AsyncOperation> handlers = m_Completed;
            m_Completed = null;
            if (handlers != null)
            {
                foreach (Action<AsyncOperation> h in handlers.GetInvocationList()) InvokeSafe(h);
            }
        }

        private void InvokeSafe(Action<AsyncOperation> h)
        {
            try { h(this); }
            catch (Exception e) { Debug.LogException(e); }
        }

        public Awaiter GetAwaiter() => new Awaiter(this);

        public readonly struct Awaiter : INotifyCompletion
        {
            private readonly AsyncOperation m_Operation;

            public Awaiter(AsyncOperation operation)
            {
                m_Operation = operation;
            }

            public bool IsCompleted => m_Operation.isDone;

            public void OnCompleted(Action continuation)
            {
                m_Operation.completed += _ => continuation();
            }

            public void GetResult() { }
        }
    }

    internal static class CoroutineScheduler
    {
        internal static readonly List<Coroutine> s_All = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (!Object.IsAlive(owner) || !owner.m_Live || !owner.gameObject.activeInHierarchy)
            {
                string what = methodName ?? routine.GetType().Name;
                Debug.LogError("Coroutine '" + what + "' couldn't be started because the the game object '" +
                               (Object.IsAlive(owner) ? owner.name : "null") + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine { m_Owner = owner, m_MethodName = methodName };
            co.m_Stack.Push(routine);
            s_All.Add(co);
            Advance(co);
            return co;
        }

        internal static void Stop(Coroutine co)
        {
            if (co == null || co.m_Done) return;
            Finish(co);
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine co in s_All.ToArray())
            {
                if (co.m_Owner == (object)owner && !co.m_Done) Finish(co);
            }
        }

        internal static List<Coroutine> Of(MonoBehaviour owner)
        {
            List<Coroutine> list = new List<Coroutine>();
            foreach (Coroutine co in s_All)
            {
                if (co.m_Owner == (object)owner && !co.m_Done) list.Add(co);
            }
            return list;
        }

        private static void Finish(Coroutine co)
        {
            co.m_Done = true;
            co.m_Wait = Coroutine.WaitKind.None;
            s_All.Remove(co);
            foreach (Coroutine waiter in s_All.ToArray())
            {
                if (!waiter.m_Done && waiter.m_Wait == Coroutine.WaitKind.Coroutine && waiter.m_WaitCoroutine == co) Advance(waiter);
            }
        }

        // Runs the coroutine until its next yield that has to wait.
        internal static void Advance(Coroutine co)
        {
            if (co.m_Done || co.m_Running) return;
            co.m_Running = true;
            co.m_Wait = Coroutine.WaitKind.None;
            co.m_WaitCoroutine = null;
            co.m_WaitOperation = null;
            try
            {
                while (!co.m_Done)
                {
                    IEnumerator top = co.m_Stack.Peek();
                    bool moved;
                    try
                    {
                        moved = top.MoveNext();
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e, co.m_Owner);
                        Finish(co);
                        return;
                    }
                    if (co.m_Done) return;
                    if (!moved)
                    {
                        co.m_Stack.Pop();
                        if (co.m_Stack.Count == 0)
                        {
                            Finish(co);
                            return;
                        }
                        // As in Unity, a nested routine that ends in the frame it started still
                        // costs its parent that frame.
                        if (co.m_StartFrames.Pop() == Time.s_FrameCount)
                        {
                            co.m_YieldFrame = Time.s_FrameCount;
                            co.m_Wait = Coroutine.WaitKind.NextFrame;
                            return;
                        }
                        continue;
                    }
                    object y = top.Current;
                    co.m_YieldFrame = Time.s_FrameCount;
                    switch (y)
                    {
                        case null:
                            co.m_Wait = Coroutine.WaitKind.NextFrame;
                            return;
                        case WaitForSeconds ws:
                            co.m_Wait = Coroutine.WaitKind.Seconds;
                            co.m_ResumeAt = Time.s_Time + ws.m_Seconds;
                            return;
                        case WaitForEndOfFrame _:
                            co.m_Wait = Coroutine.WaitKind.EndOfFrame;
                            return;
                        case WaitForFixedUpdate _:
                            co.m_Wait = Coroutine.WaitKind.FixedUpdate;
                            return;
                        case Coroutine other:
                            if (other.m_Done) continue;
                            co.m_Wait = Coroutine.WaitKind.Coroutine;
                            co.m_WaitCoroutine = other;
                            return;
                        case AsyncOperation op:
                            if (op.isDone) continue;
                            co.m_Wait = Coroutine.WaitKind.AsyncOperation;
                            co.m_WaitOperation = op;
                            return;
                        case IEnumerator nested:
                            co.m_Stack.Push(nested);
                            co.m_StartFrames.Push(Time.s_FrameCount);
                            continue;
                        default:
                            co.m_Wait = Coroutine.WaitKind.NextFrame;
                            return;
                    }
                }
            }
            finally
            {
                co.m_Running = false;
            }
        }

        private static bool Ready(Coroutine co)
        {
            switch (co.m_Wait)
            {
                case Coroutine.WaitKind.NextFrame: return Time.s_FrameCount > co.m_YieldFrame;
                case Coroutine.WaitKind.Seconds: return Time.s_Time >= co.m_ResumeAt - 1e-6;
                case Coroutine.WaitKind.Coroutine: return co.m_WaitCoroutine == null || co.m_WaitCoroutine.m_Done;
                case Coroutine.WaitKind.AsyncOperation: return co.m_WaitOperation == null || co.m_WaitOperation.isDone;
                default: return false;
            }
        }

        // The per-frame pass after Update: resumes every coroutine whose wait is over.
        internal static void RunFrame()
        {
            foreach (Coroutine co in s_All.ToArray())
            {
                if (co.m_Done) continue;
                if (!OwnerRunning(co))
                {
                    Finish(co);
                    continue;
                }
                if (Ready(co)) Advance(co);
            }
        }

        internal static void RunPhase(Coroutine.WaitKind kind)
        {
            foreach (Coroutine co in s_All.ToArray())
            {
                if (co.m_Done || co.m_Wait != kind) continue;
                if (!OwnerRunning(co))
                {
                    Finish(co);
                    continue;
                }
                if (kind == Coroutine.WaitKind.FixedUpdate && co.m_YieldFrame >= Time.s_FrameCount) continue;
                Advance(co);
            }
        }

        private static bool OwnerRunning(Coroutine co) =>
            Object.IsAlive(co.m_Owner) && co.m_Owner.gameObject != null && co.m_Owner.gameObject.activeInHierarchy;

        internal static void Clear() => s_All.Clear();
    }
}
