// Stand-in for Unity's engine (UnityEngine): Host — the stand-in's own player loop (not a Unity API): world reset,
// frame stepping, dormant (asset) objects, bringing objects alive, and the bookkeeping behind messages and lifetimes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        internal static readonly List<Behaviour> s_Enabled = new List<Behaviour>();
        internal static readonly List<ScriptableObject> s_LiveScriptableObjects = new List<ScriptableObject>();
        internal static readonly List<AsyncOperation> s_PendingOperations = new List<AsyncOperation>();
        private static readonly List<Object> s_DestroyQueue = new List<Object>();
        private static readonly List<(Object obj, double at)> s_TimedDestroys = new List<(Object, double)>();
        private static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
        private static int s_DormantDepth;
        private static readonly MainThreadContext s_Context = new MainThreadContext();

        // Like Unity's synchronization context: work posted to it (await continuations, async void exceptions)
        // runs on the stepping thread during the next frame, after Update; exceptions are logged.
        private sealed class MainThreadContext : SynchronizationContext
        {
            private readonly System.Collections.Concurrent.ConcurrentQueue<(SendOrPostCallback, object)> m_Queue =
                new System.Collections.Concurrent.ConcurrentQueue<(SendOrPostCallback, object)>();

            public override void Post(SendOrPostCallback d, object state) => m_Queue.Enqueue((d, state));

            /// <summary>
            /// This stub runs the callback at once on whichever thread calls Send. Unity's context
            /// does that only on the main thread. From any other thread, Unity queues the callback
            /// and blocks until the main thread has run it.
            /// </summary>
            public override void Send(SendOrPostCallback d, object state) => d(state);

            public override SynchronizationContext CreateCopy() => this;

            internal void Drain()
            {
                int n = m_Queue.Count;
                while (n-- > 0 && m_Queue.TryDequeue(out (SendOrPostCallback d, object state) item))
                {
                    try { item.d(item.state); }
                    catch (Exception e) { Debug.LogException(e); }
                }
            }

            internal void Clear()
            {
                while (m_Queue.TryDequeue(out _)) { }
            }
        }

        private sealed class InvokeEntry
        {
            public MonoBehaviour owner;
            public string method;
            public double at;
        }

        public static string ResourcesPath { get; set; } = Path.Combine(AppContext.BaseDirectory, "Assets", "Resources");
        public static string StreamingAssetsPath { get; set; } = Path.Combine(AppContext.BaseDirectory, "Assets", "StreamingAssets");

        // Called at the start of every Reset, before the world is cleared: stand-ins drop their caches here.
        internal static event Action Resetting;

        // ------------------------------------------------------------ world

        // A fresh world: every object of the old one becomes null (no messages), scenes are reset to the boot scene
        // (index 0, "boot", active), time, input and PlayerPrefs (re-read from <persistentDataPath>/PlayerPrefs.json).
        public static void Reset(string persistentDataPath)
        {
            try { Resetting?.Invoke(); }
            catch (Exception e) { Debug.LogException(e); }
            AssetLoader.ClearCache();
            Networking.UnityWebRequest.ResetPending();
            RenderSettings.Reset();

            foreach (GameObject root in SceneManager.AllLiveRoots()) MarkDestroyed(root);
            foreach (ScriptableObject so in s_LiveScriptableObjects) so.m_Destroyed = true;
            foreach (Object o in s_DestroyQueue) o.m_Destroyed = true;
            s_Enabled.Clear();
            s_LiveScriptableObjects.Clear();
            s_PendingOperations.Clear();
            s_DestroyQueue.Clear();
            s_TimedDestroys.Clear();
            s_Invokes.Clear();
            s_DormantDepth = 0;
            s_Context.Clear();
            CoroutineScheduler.Clear();

            SceneManager.ResetScenes();
            Time.Reset();
            Random.Reset();
            Input.Reset();
            Screen.Reset();
            Debug.Reset();
            Application.Reset(persistentDataPath ?? Application.persistentDataPath);
            if (!string.IsNullOrEmpty(persistentDataPath)) Directory.CreateDirectory(persistentDataPath);
            PlayerPrefs.Load();
        }

        private static void MarkDestroyed(GameObject go)
        {
            foreach (Component c in go.m_Components) c.m_Destroyed = true;
            foreach (Transform child in go.m_Transform.m_Children) MarkDestroyed(child.gameObject);
            go.m_Destroyed = true;
        }

        // ------------------------------------------------------------ frames

        // One frame: time, input edges, Start, FixedUpdate (fixed steps due), Update, Invoke, finished async operations,
        // coroutines, animators, LateUpdate, OnGUI, WaitForEndOfFrame, then the Destroy calls of the frame take effect.
        public static void Step()
        {
            SynchronizationContext previous = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(s_Context);
            try
            {
                StepFrame();
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(previous);
            }
        }

        private static void StepFrame()
        {
            Time.Advance();
            Input.NewFrame();

            for (int i = s_TimedDestroys.Count - 1; i >= 0; i--)
            {
                if (s_TimedDestroys[i].at <= Time.s_Time + 1e-9)
                {
                    Object o = s_TimedDestroys[i].obj;
                    s_TimedDestroys.RemoveAt(i);
                    Object.Destroy(o);
                }
            }

            RunStarts();

            while (Time.s_FixedTime + Time.fixedDeltaTime <= Time.s_Time + 1e-9)
            {
                Time.s_FixedTime += Time.fixedDeltaTime;
                Time.s_InFixedUpdate = true;
                try
                {
                    SendToStarted("FixedUpdate");
                    CoroutineScheduler.RunPhase(Coroutine.WaitKind.FixedUpdate);
                }
                finally
                {
                    Time.s_InFixedUpdate = false;
                }
            }

            SendToStarted("Update");

            RunInvokes();
            s_Context.Drain();
            Networking.UnityWebRequest.DeliverCompleted();

            foreach (AsyncOperation op in s_PendingOperations.ToArray())
            {
                bool ready;
                try { ready = op.m_ReadyWhen == null || op.m_ReadyWhen(); }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    ready = true;
                }
                if (ready) op.Complete();
            }

            CoroutineScheduler.RunFrame();

            foreach (Behaviour b in s_Enabled.ToArray())
            {
                if (b is Animator a) a.TickFrame();
            }

            SendToStarted("LateUpdate");
            bool guiEvent = GUI.NewFrame();
            SendToStarted("OnGUI");
            if (guiEvent)
            {
                GUI.Repaint();
                SendToStarted("OnGUI");
            }

            CoroutineScheduler.RunPhase(Coroutine.WaitKind.EndOfFrame);
            FlushDestroys();
        }

        // Update, FixedUpdate or LateUpdate to every enabled behaviour that has had its Start.
        private static void SendToStarted(string message)
        {
            foreach (Behaviour b in s_Enabled.ToArray())
            {
                if (b.m_Started && b.m_EnableCalled && !b.m_Destroyed) Messages.Send(b, message);
            }
        }

        private static int FramesIn(float seconds) => (int)Math.Ceiling(seconds / Time.FrameStep - 1e-6);

        public static void Run(float seconds)
        {
            int frames = FramesIn(seconds);
            for (int i = 0; i < frames; i++) Step();
        }

        // Steps frames until cond() holds or maxSeconds of frames have passed; returns cond().
        public static bool RunUntil(Func<bool> cond, float maxSeconds)
        {
            int frames = FramesIn(maxSeconds);
            for (int i = 0; i < frames; i++)
            {
                if (cond()) return true;
                Step();
            }
            return cond();
        }

        private static void RunStarts()
        {
            for (int pass = 0; pass < 16; pass++)
            {
                bool any = false;
                foreach (Behaviour b in s_Enabled.ToArray())
                {
                    if (b.m_Started || !b.m_EnableCalled || b.m_Destroyed) continue;
                    b.m_Started = true;
                    any = true;
                    Messages.Send(b, "Start");
                }
                if (!any) break;
            }
        }

        private static void FlushDestroys()
        {
            for (int pass = 0; pass < 64 && s_DestroyQueue.Count > 0; pass++)
            {
                Object[] batch = s_DestroyQueue.ToArray();
                s_DestroyQueue.Clear();
                foreach (Object o in batch)
                {
                    if (o.m_Destroyed) continue;
                    try { o.DestroyNow(); }
                    catch (Exception e) { Debug.LogException(e); }
                    o.m_Destroyed = true;
                }
            }
        }

        internal static void QueueDestroy(Object o) => s_DestroyQueue.Add(o);
        internal static void ScheduleDestroy(Object o, float t) => s_TimedDestroys.Add((o, Time.s_Time + t));

        // ------------------------------------------------------------ dormant (asset) objects

        internal static bool IsDormant => s_DormantDepth > 0;

        // While inside, new GameObjects, their components and ScriptableObjects are assets: no messages, in no scene.
        internal static IDisposable Dormant()
        {
            s_DormantDepth++;
            return new DormantScope();
        }

        private sealed class DormantScope : IDisposable
        {
            private bool m_Disposed;

            public void Dispose()
            {
                if (m_Disposed) return;
                m_Disposed = true;
                if (s_DormantDepth > 0) s_DormantDepth--;
            }
        }

        // Turns a dormant tree live: into its parent's scene, or as a root of the active scene; then Awake/OnEnable
        // for every component of its active objects, in hierarchy order; Start comes before its first Update.
        internal static void BringAlive(GameObject root, SceneData scene = null)
        {
            if (!Object.IsAlive(root) || root.m_Live) return;
            SetLive(root);
            if (root.transform.parent == null) SceneManager.AddRootInternal(scene ?? SceneManager.ActiveSceneData, root);
            if (root.activeInHierarchy) Activate(root);
        }

        private static void SetLive(GameObject go)
        {
            go.m_Live = true;
            foreach (Transform child in go.m_Transform.m_Children) SetLive(child.gameObject);
        }

        internal static void BringAlive(ScriptableObject so)
        {
            if (!Object.IsAlive(so) || so.m_Live) return;
            so.m_Live = true;
            s_LiveScriptableObjects.Add(so);
            Messages.Send(so, "Awake");
            if (!Object.IsAlive(so) || so.m_EnableCalled) return;
            so.m_EnableCalled = true;
            Messages.Send(so, "OnEnable");
        }

        // ------------------------------------------------------------ activation and messages

        internal static void Activate(GameObject go)
        {
            if (!Object.IsAlive(go) || !go.m_Live || !go.activeInHierarchy) return;
            foreach (Component c in go.m_Components.ToArray())
            {
                if (!go.activeInHierarchy) return;
                if (c is Behaviour b && Object.IsAlive(b)) AwakeAndEnable(b);
            }
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
            {
                if (!go.activeInHierarchy) return;
                if (child.gameObject.m_ActiveSelf) Activate(child.gameObject);
            }
        }

        internal static void Deactivate(GameObject go)
        {
            if (!Object.IsAlive(go)) return;
            foreach (Component c in go.m_Components.ToArray())
            {
                if (c is Behaviour b && !b.m_Destroyed) DisableAndStopCoroutines(b);
            }
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
            {
                if (child.gameObject.m_ActiveSelf) Deactivate(child.gameObject);
            }
        }

        internal static void AwakeAndEnable(Behaviour b)
        {
            if (!b.m_Awoken)
            {
                b.m_Awoken = true;
                Messages.Send(b, "Awake");
            }
            if (Object.IsAlive(b) && b.m_Enabled && b.m_GameObject.activeInHierarchy) CallOnEnable(b);
        }

        internal static void CallOnEnable(Behaviour b)
        {
            if (b.m_EnableCalled) return;
            b.m_EnableCalled = true;
            s_Enabled.Add(b);
            Messages.Send(b, "OnEnable");
        }

        internal static void CallOnDisable(Behaviour b)
        {
            if (!b.m_EnableCalled) return;
            b.m_EnableCalled = false;
            s_Enabled.Remove(b);
            Messages.Send(b, "OnDisable");
        }

        // What deactivation and destruction do to a behaviour: OnDisable (if enabled), and its coroutines stop.
        internal static void DisableAndStopCoroutines(Behaviour b)
        {
            CallOnDisable(b);
            if (b is MonoBehaviour mb) CoroutineScheduler.StopAll(mb);
        }

        // The app leaves the foreground (true) or comes back (false): OnApplicationPause to every live behaviour.
        public static void SendApplicationPause(bool pause)
        {
            foreach (Behaviour b in s_Enabled.ToArray())
            {
                if (!b.m_Destroyed) Messages.SendWithArg(b, "OnApplicationPause", pause, true);
            }
        }

        // ------------------------------------------------------------ Invoke

        internal static void AddInvoke(MonoBehaviour owner, string method, float time)
        {
            s_Invokes.Add(new InvokeEntry { owner = owner, method = method, at = Time.s_Time + Math.Max(0f, time) });
        }

        private static void RunInvokes()
        {
            foreach (InvokeEntry e in s_Invokes.ToArray())
            {
                if (!s_Invokes.Contains(e)) continue;
                if (!Object.IsAlive(e.owner))
                {
                    s_Invokes.Remove(e);
                    continue;
                }
                if (e.at > Time.s_Time + 1e-9) continue;
                s_Invokes.Remove(e);
                Messages.SendWithArg(e.owner, e.method, null, false);
            }
        }
    }
}
