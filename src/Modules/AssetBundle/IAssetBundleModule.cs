using Core.Interface;
using Torrotor.Unity.AssetBundle;
using UnityEngine;

namespace Modules.AssetBundle
{
    /// <summary>
    /// Loads assets and scenes from the downloaded asset bundles.
    /// </summary>
    public interface IAssetBundleModule : IBaseModule
    {
        IAssetRequest<T> GetAsset<T>(IAssetPath assetPath) where T : Object;
        ISceneRequest GetScene(IScenePath scenePath);
    }
}
