/*
 * Asset holding the UI camera's asset path and the map from EScreen to screen config, both set in
 * the inspector and exposed only through getters.
 */
using Torrotor.Unity.AssetBundle;
using UnityEngine;

namespace Modules.UI
{
    public sealed class UIModuleConfig : ScriptableObject
    {
        [SerializeField]
        private AssetPath uiCamera;
        [SerializeField]
        private EScreenToScreenConfigDictionary screenConfigDictionary;
        public EScreenToScreenConfigDictionary ScreenConfigDictionary => screenConfigDictionary; 
        public AssetPath UiCamera => uiCamera; 
    }
}
