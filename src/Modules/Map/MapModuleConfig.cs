/*
 * Asset holding the map id and scene pairs that MapModule reads when it initializes.
 */
using UnityEngine;

namespace Modules.Map
{
    public class MapModuleConfig : ScriptableObject
    {
        [SerializeField]
        private MapData[] maps;

        public MapData[] Maps
        {
            get
            {
                return this.maps;
            }
        }
    }
}
