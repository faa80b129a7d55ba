using Torrotor.Unity.AssetBundle;
using Core.DataTypes.Id;
using UnityEngine;

namespace Modules.Scene
{
    /// <summary>
    /// Holds the scene table and the scene that is loaded and made active first at start-up.
    /// </summary>
    public class SceneModuleConfig : ScriptableObject
    {
        public SceneId DefaultScene => defaultScene;
        public SceneDatabase SceneDatabase => sceneDatabase;
        
        [SerializeField]
        private SceneId defaultScene;
        [SerializeField]
        private SceneDatabase sceneDatabase = new SceneDatabase();
	}
}
