/*
 * Holds the asset path of the sound database, which SoundModule loads during initialization after
 * it loads this config.
 */
using UnityEngine;
using Torrotor.Unity.AssetBundle;

namespace Modules.Sound
{
    [CreateAssetMenu(fileName = "SoundModuleConfig")]
    sealed public class SoundModuleConfig : ScriptableObject
    {
        [SerializeField]AssetPath soundDatabase;
        public AssetPath SoundDatabase { get { return soundDatabase; } }
    }
}
