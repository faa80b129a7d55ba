/*
 * Flight map that, once given the game status, starts its optional cloud and spawner generators,
 * and turns the clouds off while the map state is Complete.
 */
using Modules.Map.Clouds;
using Modules.Map.Spawner;
using Modules.Sound;
using UnityEngine;

namespace Modules.Map
{
    public class FlyMapInstance : MapInstance
    {
        [SerializeField] private CloudGenerator cloudGenerator;

        [SerializeField] private SpawnerGenerator spawnerGenerator;

        public override void Init(GameLoop.IGameStatus gameStatus)
        {
            // Base Init must run first, because the cloud lambda and the spawner read GameStatus,
            // which base Init stores.
            base.Init(gameStatus);

            if (cloudGenerator)
            {
                cloudGenerator.Init(() => GameStatus.Aircraft.Position);
                cloudGenerator.enabled = true;
            }

            if (spawnerGenerator)
            {
                spawnerGenerator.Init(GameStatus);
                spawnerGenerator.enabled = true;
            }
        }

        private void Update()
        {
            // The null check skips frames before Init; the clouds turn back on if the state leaves
            // Complete.
            if (cloudGenerator && GameStatus != null)
                cloudGenerator.enabled = this.GameStatus.MapState != EMapState.Complete;
        }
    }
}
