/*
 * Serializable pair of a map id and the scene that holds the map; MapModule keys its
 * configurations by the id and loads or unloads by the scene.
 */
using Core.DataTypes.Id;
using UnityEngine;

namespace Modules.Map
{
    [System.Serializable]
    public class MapData
    {
        [SerializeField] private MapId mapId;

        [SerializeField] private SceneId sceneId;
        
        public SceneId SceneId
        {
            get
            {
                return this.sceneId;
            }
        }
        
        public MapId MapId
        {
            get
            {
                return this.mapId;
            }
        }
    }
}
