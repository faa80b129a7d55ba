using Core.DataTypes.Id;
using Core.Interface;
using UnityEngine;

namespace Modules.Map
{
    /// <summary>
    /// Loads map scenes and hands out their instances.
    /// </summary>
    public interface IMapModule : IBaseModule
    {
        Coroutine PreloadMaps(params MapId[] ids);
        IMapInstance GetMap(MapId mapId);
        Coroutine UnloadMap(MapId mapId);
    }
}
