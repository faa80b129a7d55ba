// Stand-in for Unity's engine (UnityEngine.SceneManagement): Scene, SceneManager, LoadSceneMode — scenes as lists of root objects.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1,
    }

    internal sealed class SceneData
    {
        internal int handle;
        internal string name;
        internal int buildIndex = -1;
        internal bool loaded;
        internal bool unloading;
        internal readonly List<GameObject> roots = new List<GameObject>();
    }

    public struct Scene : IEquatable<Scene>
    {
        internal readonly SceneData m_Data;

        internal Scene(SceneData data)
        {
            m_Data = data;
        }

        public int handle => m_Data?.handle ?? 0;
        public string name => m_Data?.name;
        public int buildIndex => m_Data?.buildIndex ?? -1;
        public bool isLoaded => m_Data != null && m_Data.loaded;

        public bool Equals(Scene other) => handle == other.handle;
        public override bool Equals(object obj) => obj is Scene s && Equals(s);
        public override int GetHashCode() => handle;
        public override string ToString() => name ?? "(invalid scene)";
    }

    public static class SceneManager
    {
        private static readonly List<SceneData> s_Loaded = new List<SceneData>();
        private static SceneData s_Active;
        private static SceneData s_DontDestroy;
        private static int s_NextHandle;

        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        public static event Action<Scene> sceneUnloaded;
        public static event Action<Scene, Scene> activeSceneChanged;

        static SceneManager()
        {
            ResetScenes();
        }

        // Fresh scene list: the DontDestroyOnLoad scene and the boot scene (index 0, "boot"), which is active.
        internal static void ResetScenes()
        {
            s_Loaded.Clear();
            s_NextHandle = 0;
            sceneLoaded = null;
            sceneUnloaded = null;
            activeSceneChanged = null;
            s_BundleScenes = null;
            s_DontDestroy = new SceneData { handle = ++s_NextHandle, name = "DontDestroyOnLoad", buildIndex = -1, loaded = true };
            SceneData boot = new SceneData { handle = ++s_NextHandle, name = "boot", buildIndex = 0, loaded = true };
            s_Loaded.Add(boot);
            s_Active = boot;
        }

        internal static SceneData DontDestroyOnLoadScene => s_DontDestroy;

        // The scenes of the loaded asset bundles by name, as the asset-bundle stand-in finds them: their dormant
        // roots, or null when no bundle holds a scene of that name.
        internal static Func<string, IList<GameObject>> s_BundleScenes;

        // Application.LoadLevel: the build's boot scene (index 0, "boot") or a scene of a loaded bundle, in Single mode.
        internal static void LoadLevel(string name, int buildIndex)
        {
            if (buildIndex == 0 || name == "boot")
            {
                LoadSceneInternal("boot", null, LoadSceneMode.Single, 0);
                return;
            }
            IList<GameObject> roots = name == null ? null : s_BundleScenes?.Invoke(name);
            if (roots != null) LoadSceneInternal(name, roots, LoadSceneMode.Single);
            else if (name != null) Debug.LogError($"Scene '{name}' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
            else Debug.LogError($"Scene with build index: {buildIndex} couldn't be loaded because it has not been added to the build settings.");
        }

        internal static SceneData ActiveSceneData
        {
            get
            {
                if (s_Active == null || !s_Active.loaded) s_Active = s_Loaded.Count > 0 ? s_Loaded[0] : s_DontDestroy;
                return s_Active;
            }
        }

        // ------------------------------------------------------------ helpers for the stand-ins (internal)

        internal static Scene CreateScene(string name, int buildIndex = -1)
        {
            SceneData data = new SceneData { handle = ++s_NextHandle, name = name, buildIndex = buildIndex, loaded = true };
            s_Loaded.Add(data);
            return new Scene(data);
        }

        // Makes a (live or dormant) root object a root of the scene; dormant roots are brought alive there.
        internal static void AddRoot(Scene scene, GameObject root)
        {
            if (scene.m_Data == null || root == null) return;
            if (root.transform.parent != null) root.transform.SetParent(null, true);
            if (!root.m_Live) Host.BringAlive(root, scene.m_Data);
            else MoveRoot(root, scene.m_Data);
        }

        // Creates the scene and completes over a frame: then the roots come alive in it (Awake/OnEnable) and,
        // for Single, every other scene except DontDestroyOnLoad is unloaded and the new one made active.
        internal static AsyncOperation LoadSceneInternal(string name, IList<GameObject> dormantRoots, LoadSceneMode mode, int buildIndex = -1)
        {
            AsyncOperation op = new AsyncOperation();
            GameObject[] roots = dormantRoots == null ? new GameObject[0] : new List<GameObject>(dormantRoots).ToArray();
            int startFrame = Time.s_FrameCount;
            op.m_BeforeComplete = () =>
            {
                Scene scene = CreateScene(name, buildIndex);
                Debug.Log($"[scene] loaded {name} ({roots.Length} root objects)");
                if (mode == LoadSceneMode.Single)
                {
                    foreach (SceneData other in s_Loaded.ToArray())
                    {
                        if (other == scene.m_Data) continue;
                        Debug.Log($"[scene] unloading {other.name}");
                        UnloadNow(other);
                    }
                    SetActiveScene(scene);
                    Time.s_LevelLoadTime = Time.s_Time;
                }
                foreach (GameObject root in roots)
                {
                    if (Object.IsAlive(root)) AddRoot(scene, root);
                }
                Action<Scene, LoadSceneMode> handler = sceneLoaded;
                handler?.Invoke(scene, mode);
            };
            op.SetProgress(0.9f);
            op.CompleteWhen(() => Time.s_FrameCount > startFrame && op.allowSceneActivation);
            return op;
        }

        internal static void AddRootInternal(SceneData scene, GameObject go)
        {
            if (scene == null) return;
            go.m_Scene = scene;
            if (!scene.roots.Contains(go)) scene.roots.Add(go);
        }

        internal static void RemoveRootInternal(GameObject go)
        {
            go.m_Scene?.roots.Remove(go);
            go.m_Scene = null;
        }

        internal static void MoveRoot(GameObject go, SceneData scene)
        {
            if (go.m_Scene == scene) return;
            RemoveRootInternal(go);
            AddRootInternal(scene, go);
        }

        // Roots of every loaded scene, DontDestroyOnLoad last.
        internal static List<GameObject> AllLiveRoots()
        {
            List<GameObject> list = new List<GameObject>();
            foreach (SceneData s in s_Loaded) AddLiveRoots(s, list);
            AddLiveRoots(s_DontDestroy, list);
            return list;
        }

        private static void AddLiveRoots(SceneData scene, List<GameObject> list)
        {
            foreach (GameObject go in scene.roots)
            {
                if (Object.IsAlive(go)) list.Add(go);
            }
        }

        private static void UnloadNow(SceneData data)
        {
            if (!data.loaded) return;
            foreach (GameObject root in data.roots.ToArray()) Object.Destroy(root);
            data.loaded = false;
            data.unloading = false;
            s_Loaded.Remove(data);
            if (s_Active == data) s_Active = null;
            Action<Scene> handler = sceneUnloaded;
            handler?.Invoke(new Scene(data));
        }

        // ------------------------------------------------------------ Unity API

        public static Scene GetActiveScene() => new Scene(ActiveSceneData);

        public static bool SetActiveScene(Scene scene)
        {
            if (scene.m_Data == null || !scene.m_Data.loaded || scene.m_Data == s_DontDestroy)
            {
                Debug.LogError("SceneManager.SetActiveScene failed; scene '" + scene.name + "' is not loaded and therefore cannot be set active");
                return false;
            }
            SceneData previous = s_Active;
            s_Active = scene.m_Data;
            if (previous != s_Active)
            {
                Action<Scene, Scene> handler = activeSceneChanged;
                handler?.Invoke(new Scene(previous), scene);
            }
            return true;
        }

        /// <summary>
        /// Only an exact match with a loaded scene's name counts here, whereas Unity also accepts
        /// the scene's full path.
        /// </summary>
        public static Scene GetSceneByName(string name)
        {
            foreach (SceneData s in s_Loaded)
            {
                if (s.name == name) return new Scene(s);
            }
            return default(Scene);
        }

        /// <summary>
        /// Only loaded scenes are searched, so an unloaded index gives the invalid default Scene.
        /// Unity returns a valid Scene for any index in the build settings, even one not yet
        /// loaded.
        /// </summary>
        public static Scene GetSceneByBuildIndex(int buildIndex)
        {
            foreach (SceneData s in s_Loaded)
            {
                if (s.buildIndex == buildIndex) return new Scene(s);
            }
            return default(Scene);
        }

        public static AsyncOperation UnloadSceneAsync(Scene scene) => Unload(scene.m_Data, scene.name);
        public static AsyncOperation UnloadSceneAsync(int sceneBuildIndex) => Unload(GetSceneByBuildIndex(sceneBuildIndex).m_Data, "#" + sceneBuildIndex);

        // Destroys the scene's objects (at the end of this frame); the operation completes during the next frame.
        private static AsyncOperation Unload(SceneData data, string what)
        {
            if (data == null || !data.loaded || data.unloading || data == s_DontDestroy)
            {
                Debug.LogError("Scene to unload is invalid: " + what);
                return null;
            }
            // The scene that stays (and becomes active if this one was).
            SceneData remaining = s_Loaded.Find(s => s != data && !s.unloading);
            if (remaining == null)
            {
                Debug.LogWarning("Unloading the last loaded scene " + what + " is not supported.");
                return null;
            }
            data.unloading = true;
            Debug.Log($"[scene] unloading {data.name}");
            foreach (GameObject root in data.roots.ToArray()) Object.Destroy(root);
            if (s_Active == data) SetActiveScene(new Scene(remaining));
            AsyncOperation op = new AsyncOperation();
            int startFrame = Time.s_FrameCount;
            op.m_BeforeComplete = () => UnloadNow(data);
            op.CompleteWhen(() => Time.s_FrameCount > startFrame);
            return op;
        }
    }
}
