/*
 * Asset that only holds a public, editor-filled array of map events.
 */
using Modules.Map.Events;
using UnityEngine;

namespace Modules.Map
{
    [CreateAssetMenu(fileName = "MapEvents")]
    public class MapEvents : ScriptableObject
    {
        public BaseEvent[] events;
    }
}
