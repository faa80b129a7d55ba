// Stand-in for the Torrotor asset-bundle / updater / file-downloader / cinemachine plug-ins: asset and scene requests.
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
            if (assetKey != null) AssetLoader.Unload(module.CacheRoot, assetKey);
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
            if (!AssetLoader.Exists(module.CacheRoot, key))
            {
                Debug.LogError($"[bundles] asset not found: {path} ({Path.Combine(module.CacheRoot, key)}.json)");
                return;
            }
            assetKey = key;
            asset = AssetLoader.Load(module.CacheRoot, key, typeof(T)) as T;
            if (asset != null) Debug.Log($"[bundles] load {path} ({typeof(T).Name})");
            else Debug.LogError($"[bundles] asset {path} could not be loaded as {typeof(T).Name}");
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
            IList<GameObject> roots = null;
            if (!string.IsNullOrEmpty(path.Bundle))
            {
                var file = AssetLoader.FindFile(module.CacheRoot, module.BundleFolder(path.Bundle) + "/" + path.SceneName + ".scene.json");
                if (file != null) roots = AssetLoader.LoadSceneRoots(file);
            }
            roots ??= new List<GameObject>();
            return SceneManager.LoadSceneInternal(path.SceneName, roots, mode);
        }

        public override string ToString() => $"SceneRequest({path})";
    }
}
