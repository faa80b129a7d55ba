/*
 * Sky dome that, until the map is Complete, sits at the corridor center in x and y and at the
 * aircraft's z, shifted by a fixed offset.
 */
using UnityEngine;

namespace Modules.Map.SkyDome
{
    public class FollowAirCraftSkyDome : BaseSkyDome
    {
        [SerializeField]
        private Vector3 offset;
        
        protected override bool ShouldUpdate => this.GameStatus.MapState != EMapState.Complete;

        protected override void OnUpdate()
        {
            Rect bounds = GameStatus.CorridorBounds();
            Vector3 newPosition = bounds.center;
            newPosition.z = GameStatus.Aircraft.Position.z;
            SkyDome.position = newPosition + offset;
        }
    }
}
