// Stand-in for the Torrotor asset-bundle / updater / file-downloader / cinemachine plug-ins: the asset-bundle plug-in.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Torrotor.Unity.AssetBundle.Updater;
using UnityEngine;

namespace Torrotor.Unity.AssetBundle
{
    public class AssetBundlePlugin
    {
        private Func<IEnumerator, Coroutine> runner;
        private IDownloader downloader;
        private Func<bool> hasInternet;

        public static AssetBundlePlugin Instance { get; } = new AssetBundlePlugin();

        /// <summary>
        /// runner: the game's `Util.CoroutineRunner` (Coroutine (IEnumerator)); taken as Delegate because this
        /// assembly cannot see the game's delegate type.
        /// </summary>
        public static void Init(Delegate runner, IDownloader downloader, Func<bool> hasInternet, ILogger logger)
        {
            Instance.runner = ToRunner(runner);
            Instance.downloader = downloader;
            Instance.hasInternet = hasInternet;
        }

        public IUpdateProcess StartUpdating(string source, string environment, string version, bool verify)
        {
            var process = new UpdateProcess(source, BundleSource.CacheRoot, downloader, hasInternet);
            if (runner == null)
                throw new InvalidOperationException("AssetBundlePlugin.Init must be called before StartUpdating");
            process.Coroutine = runner(process.Run());
            return process;
        }

        public IFetchSizeProcess FetchSize(string source, string environment, string version, Func<string, bool> filter)
        {
            return new FetchSizeProcess(source, filter, BundleSource.CacheRoot);
        }

        public IAssetBundleModule CreateAssetBundleModule(IUpdateProcess updateProcess)
        {
            var cacheRoot = updateProcess is UpdateProcess own ? own.CacheRoot : BundleSource.CacheRoot;
            return new BundleModule(cacheRoot, updateProcess);
        }

        private static Func<IEnumerator, Coroutine> ToRunner(Delegate runner)
        {
            if (runner == null) return null;
            if (runner is Func<IEnumerator, Coroutine> func) return func;
            return routine =>
            {
                try
                {
                    return (Coroutine)runner.DynamicInvoke(routine);
                }
                catch (TargetInvocationException e) when (e.InnerException != null)
                {
                    System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                    throw;
                }
            };
        }
    }

    public interface IAssetBundleModule : IDisposable
    {
        IEnumerable<string> VariantNames { get; }
        IAssetRequest<T> GetAsset<T>(IAssetPath assetPath) where T : UnityEngine.Object;
        IAssetWithSubAssetRequest<T> GetAssetWithSubAssets<T>(IAssetPath assetPath) where T : UnityEngine.Object;
        ISceneRequest GetScene(IScenePath scenePath);
        IEnumerator Initialize();
        void SetVariant(string variantName);
    }

    /// <summary>Serves assets and scenes from the bundle cache. A variant `v` prefers bundle folder `&lt;bundle&gt;.v`.</summary>
    internal sealed class BundleModule : IAssetBundleModule
    {
        private readonly IUpdateProcess updateProcess;
        private string variant;

        internal BundleModule(string cacheRoot, IUpdateProcess updateProcess)
        {
            CacheRoot = cacheRoot;
            this.updateProcess = updateProcess;
            // The bundles are loaded: their scenes can be loaded by name (Application.LoadLevel).
            UnityEngine.SceneManagement.SceneManager.s_BundleScenes = FindScene;
        }

        /// <summary>The roots of the scene `&lt;bundle&gt;/&lt;sceneName&gt;.scene.json` in any cached bundle, or null.</summary>
        private IList<GameObject> FindScene(string sceneName)
        {
            if (!Directory.Exists(CacheRoot)) return null;
            foreach (var dir in Directory.GetDirectories(CacheRoot))
            {
                var file = AssetLoader.FindFile(CacheRoot, Path.GetFileName(dir) + "/" + sceneName + ".scene.json");
                if (file != null) return AssetLoader.LoadSceneRoots(file);
            }
            return null;
        }

        public IEnumerable<string> VariantNames
        {
            get
            {
                var names = new SortedSet<string>();
                if (Directory.Exists(CacheRoot))
                {
                    foreach (var dir in Directory.GetDirectories(CacheRoot))
                    {
                        var name = Path.GetFileName(dir);
                        var dot = name.LastIndexOf('.');
                        if (dot > 0 && dot < name.Length - 1) names.Add(name.Substring(dot + 1));
                    }
                }
                return names;
            }
        }

        public void SetVariant(string variantName) => variant = string.IsNullOrEmpty(variantName) ? null : variantName;

        public IEnumerator Initialize()
        {
            if (updateProcess != null && updateProcess.Code != GameUpdateCode.success)
                Debug.LogError($"[bundles] asset-bundle module initialized after a failed update ({updateProcess.Code})");
            yield break;
        }

        public IAssetRequest<T> GetAsset<T>(IAssetPath assetPath) where T : UnityEngine.Object =>
            new AssetRequest<T>(this, assetPath as AssetPath);

        public IAssetWithSubAssetRequest<T> GetAssetWithSubAssets<T>(IAssetPath assetPath) where T : UnityEngine.Object =>
            new AssetRequest<T>(this, assetPath as AssetPath);

        public ISceneRequest GetScene(IScenePath scenePath) => new SceneRequest(this, scenePath as ScenePath);

        public void Dispose() { }

        internal string CacheRoot { get; }

        /// <summary>The bundle folder name to read from: the variant's folder if it exists.</summary>
        internal string BundleFolder(string bundle)
        {
            if (variant != null && Directory.Exists(Path.Combine(CacheRoot, bundle + "." + variant))) return bundle + "." + variant;
            return bundle;
        }
    }
}
