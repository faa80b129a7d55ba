/*
 * Loads the camera module's config, then the camera brain prefab that the config points to, and
 * instantiates that prefab on request as the game camera. The two loads run in order because the
 * prefab path comes from the config.
 */
using System.Collections;
using Torrotor.Unity.AssetBundle;
using Core.Interface;
using UnityEngine;

namespace Modules.Cameras
{
    public interface ICameraModule : IBaseModule
    {
        IGameCamera CreateGameCameraInstance();
    }
    
    public class CameraModule : BaseModule, ICameraModule
    {
        private CameraModuleConfig cameraModuleConfig;
        private GameObject cameraPrefab;

        public CameraModule(AssetPath moduleConfigPath = null) : base(moduleConfigPath)
        {
        }

        protected override IEnumerator Initialize_Internal()
        {
            var configRequest = AssetBundleModule.GetAsset<CameraModuleConfig>(moduleConfigPath);
            yield return configRequest;
            AddManagedRequest(configRequest);
            
            cameraModuleConfig = configRequest.Asset;
            

            var request = AssetBundleModule.GetAsset<GameObject>(cameraModuleConfig.CameraBrain);
            yield return request;
            AddManagedRequest(request);

            cameraPrefab = request.Asset;
        }

        /// <summary>
        /// Needs Initialize_Internal to have finished. The copy is placed at the origin, and its
        /// GameCamera component is returned.
        /// </summary>
        public IGameCamera CreateGameCameraInstance() => Object
            .Instantiate(cameraPrefab, Vector3.zero, Quaternion.identity).GetComponent<GameCamera>();
    }
}
