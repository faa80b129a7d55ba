// Stand-in for the Torrotor asset-bundle / updater / file-downloader / cinemachine plug-ins: asset and scene requests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Torrotor.Unity.AssetBundle
{
    public interface IRequest : IEnumerator
    {
        void Unload();
    }

    public interface IAssetRequest<T> : IRequest
    {
        T Asset { get; }
    }

    public interface IAssetWithSubAssetRequest<T> : IRequest
    {
    }

    public interface ISceneRequest : IRequest
    {
        void LoadScene(LoadSceneMode mode);
        AsyncOperation LoadSceneAsync(LoadSceneMode mode);
    }

    /// <summary>Loads `&lt;cache&gt;/&lt;bundle&gt;/&lt;asset&gt;.json` through the JSON asset loader when first stepped (or read).</summary>
    internal sealed class AssetRequest<T> : IAssetRequest<T>, IAssetWithSubAssetRequest<T> where T : UnityEngine.Object
    {
        private readonly BundleModule module;
        private readonly AssetPath path;
        private bool loaded;
        private string assetKey;
        private T asset;

        internal AssetRequest(BundleModule module, AssetPath path)
        {
            this.module = module;
            this.path = path;
        }

        public T Asset
        {
            get
            {
                Load();
                return asset;
            }
        }

        public object Current => null;

        public bool MoveNext()
        {
            Load();
            return false;
        }

        public void Reset() { }

        public void Unload()
        {
            if (assetKey != null) BundleAssets.Unload(module.CacheRoot, assetKey);
            assetKey = null;
            asset = null;
            loaded = true;
        }

        private void Load()
        {
            if (loaded) return;
            loaded = true;
            if (path == null || string.IsNullOrEmpty(path.Bundle) || string.IsNullOrEmpty(path.Asset))
            {
                Debug.LogError($"[bundles] cannot load {typeof(T).Name}: empty asset path '{path}'");
                return;
            }
            var key = module.BundleFolder(path.Bundle) + "/" + path.Asset;
            if (!BundleAssets.Exists(module.CacheRoot, key))
            {
                Debug.LogError($"[bundles] asset not found: {path} ({Path.Combine(module.CacheRoot, key)}.json)");
                return;
            }
            var loadedObject = BundleAssets.Load(module.CacheRoot, key, typeof(T));
            assetKey = key;
            this.asset = loadedObject as T;
            if (this.asset != null) Debug.Log($"[bundles] load {path} ({typeof(T).Name})");
            if (this.asset == null)
                Debug.LogError($"[bundles] asset {path} could not be loaded as {typeof(T).Name}");
        }

        public override string ToString() => $"AssetRequest<{typeof(T).Name}>({path})";
    }

    /// <summary>Loads a bundle scene: blank, or the dormant roots of `&lt;cache&gt;/&lt;bundle&gt;/&lt;sceneName&gt;.scene.json`.</summary>
    internal sealed class SceneRequest : ISceneRequest
    {
        private readonly BundleModule module;
        private readonly ScenePath path;

        internal SceneRequest(BundleModule module, ScenePath path)
        {
            this.module = module;
            this.path = path;
        }

        public object Current => null;
        public bool MoveNext() => false;
        public void Reset() { }
        public void Unload() { }

        public void LoadScene(LoadSceneMode mode) => LoadSceneAsync(mode);

        public AsyncOperation LoadSceneAsync(LoadSceneMode mode)
        {
            if (path == null || string.IsNullOrEmpty(path.SceneName))
            {
                Debug.LogError($"[bundles] cannot load scene: empty scene path '{path}'");
                return null;
            }
            IList<GameObject> roots = new List<GameObject>();
            if (!string.IsNullOrEmpty(path.Bundle))
            {
                var file = BundleAssets.FindFile(module.CacheRoot, module.BundleFolder(path.Bundle) + "/" + path.SceneName + ".scene.json");
                if (file != null) roots = BundleAssets.LoadSceneRoots(file);
            }
            return SceneManager.LoadSceneInternal(path.SceneName, roots, mode);
        }

        public override string ToString() => $"SceneRequest({path})";
    }

    /// <summary>The calls into the engine stand-in's JSON asset loader.</summary>
    internal static class BundleAssets
    {
        internal static UnityEngine.Object Load(string root, string assetPath, Type type) => AssetLoader.Load(root, assetPath, type);

        internal static void Unload(string root, string assetPath) => AssetLoader.Unload(root, assetPath);

        internal static bool Exists(string root, string assetPath) => AssetLoader.Exists(root, assetPath);

        internal static string FindFile(string root, string relativeFile) => AssetLoader.FindFile(root, relativeFile);

        /// <summary>Fresh dormant roots of a `{ "type": "Scene", "roots": [...] }` file (none if it does not load).</summary>
        internal static IList<GameObject> LoadSceneRoots(string file) => (IList<GameObject>)AssetLoader.LoadSceneRoots(file) ?? new List<GameObject>();
    }
}
