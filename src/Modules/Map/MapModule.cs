/*
 * Loads and looks up maps. At initialization it reads a config asset into an id-to-scene table.
 * Preloading loads the scenes and then indexes the MapInstance objects it finds by id. Unloading
 * goes back through the id-to-scene table.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Torrotor.Unity.AssetBundle;
using Core.DataTypes.Id;
using Modules.Scene;
using UnityEngine;
using UnityEngine.Networking;

namespace Modules.Map
{
    public class MapModule : BaseModule, IMapModule
    {
        private ISceneModule sceneModule;

        private Dictionary<MapId, MapData> mapConfigurations;

        private Dictionary<MapId, IMapInstance> mapInstances;
        
        public MapModule(AssetPath moduleConfigPath = null)
            : base(moduleConfigPath)
        {
            this.mapInstances = new Dictionary<MapId, IMapInstance>();
        }

        protected override IEnumerator Initialize_Internal()
        {
            this.sceneModule = this.Module<ISceneModule>();
            
            var configRequest = AssetBundleModule.GetAsset<MapModuleConfig>(this.moduleConfigPath);
            yield return configRequest;

            MapModuleConfig moduleConfig = configRequest.Asset;
            // ToDictionary throws if two configured maps share an id.
            this.mapConfigurations = moduleConfig.Maps.ToDictionary(map => map.MapId, map => map);
            configRequest.Unload();
        }

        public Coroutine PreloadMaps(params MapId[] ids)
        {
            return this.StartCoroutine(this.PreloadMaps_Internal(ids));
        }

        private IEnumerator PreloadMaps_Internal(params MapId[] ids)
        {
            foreach (var id in ids)
            {
                yield return this.sceneModule.PreloadScene(this.mapConfigurations[id].SceneId);
            }
            
            // The table is rebuilt from scratch after each preload, and duplicate map ids among
            // the found instances throw.
            this.mapInstances = Object.FindObjectsOfType<MapInstance>().ToDictionary(instance => instance.MapId, instance => (IMapInstance)instance);
        }

        public IMapInstance GetMap(MapId mapId)
        {
            // Throws KeyNotFoundException for an id that the last preload did not find.
            return this.mapInstances[mapId];
        }

        public Coroutine UnloadMap(MapId mapId)
        {
            // The configured scene is unloaded by id, but the instance table keeps its entry until
            // the next preload.
            return this.sceneModule.Unload(this.mapConfigurations[mapId].SceneId);
        }
    }
}
