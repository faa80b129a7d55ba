/*
 * Asset holding the path to the camera brain prefab that CameraModule loads.
 */
using Torrotor.Unity.AssetBundle;
using UnityEngine;

namespace Modules.Cameras
{
    public class CameraModuleConfig : ScriptableObject
    {
        public AssetPath CameraBrain => cameraBrain;

        [SerializeField] private AssetPath cameraBrain;
    }
}
