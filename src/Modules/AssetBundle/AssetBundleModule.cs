/*
 * Delegates asset, scene and variant requests to an asset bundle module created by the plugin
 * singleton for the given update process. Its initialization runs through the engine coroutine
 * runner, and start and end timestamps are recorded around it.
 */
using System.Collections.Generic;
using Torrotor.Unity.AssetBundle;
using Torrotor.Unity.AssetBundle.Updater;
using Core.Interface;
using UnityEngine;
using Util;
using IAssetBundleModule = Modules.AssetBundle.IAssetBundleModule;

namespace Modules.AssetBundle
{
    // This is only a wrapper for the AssetBundlePlugin

    public class AssetBundleModule : IAssetBundleModule
    {
        public IEnumerable<string> VariantNames { get { return module.VariantNames; } }
        
        private bool isInitialized = false;
        private readonly Torrotor.Unity.AssetBundle.IAssetBundleModule module;

        public AssetBundleModule(IUpdateProcess gameUpdateProcess)
        {
            module = AssetBundlePlugin.Instance.CreateAssetBundleModule(gameUpdateProcess);
        }

        public void Dispose()
        {
            module.Dispose();
        }

        public IAssetRequest<T> GetAsset<T>(IAssetPath assetPath) where T : Object
        {
            return module.GetAsset<T>(assetPath);
        }

        public IAssetWithSubAssetRequest<T> GetAssetWithSubAssets<T>(IAssetPath assetPath) where T : Object
        {
            return module.GetAssetWithSubAssets<T>(assetPath);
        }

        public ISceneRequest GetScene(IScenePath scenePath)
        {
            return module.GetScene(scenePath);
        }

        public Coroutine Initialize()
        {
            // A repeat call after initialization has finished returns null instead of a coroutine.
            if (isInitialized)
            {
                return null;
            }

            return GameEngine.CoroutineRunner.Invoke(WrapInitialization());
        }

        private System.Collections.IEnumerator WrapInitialization()
        {
            InitBeginTime = TimeUtil.Epoch;
            
            yield return module.Initialize();
            
            // The flag is set only after the wrapped initialization has completed.
            isInitialized = true;

            InitEndTime = TimeUtil.Epoch;
        }

        public bool HasInitializationError { get; private set; }
        
        public long InitBeginTime { get; private set; }
        public long InitEndTime { get; private set; }
        
        /// <summary>
        /// The value shares its units with InitBeginTime and InitEndTime, which both come from
        /// TimeUtil.Epoch.
        /// </summary>
        public long InitTimeout => 15000;

        /// <summary>
        /// Only raises the error flag; it does not stop the running initialization coroutine.
        /// </summary>
        public void ForceKillInitialize()
        {
            HasInitializationError = true;
        }

        public void SetVariant(string variantName)
        {
            module.SetVariant(variantName);
        }

        /// <summary>
        /// Id is the interface name as a string, "IAssetBundleModule". Dependencies returns a new
        /// empty array on each read.
        /// </summary>
        public string Id => nameof(IAssetBundleModule);
        public string[] Dependencies { get { return new string[] { }; } }
    }
}
