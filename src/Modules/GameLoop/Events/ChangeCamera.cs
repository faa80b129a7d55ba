/*
 * Event that switches the game's camera controller to the serialized one, and finishes on its
 * first step because the coroutine yields nothing.
 */
using System.Collections;
using Modules.Cameras;
using Modules.Map.Events;
using UnityEngine;

namespace Modules.GameLoop.Events
{
    public class ChangeCamera : BaseEvent
    {
        [SerializeField]
        private CameraController camera;
        
        protected override IEnumerator Execute_Internal(GameStatus gameStatus)
        {
            gameStatus.Camera.ChangeCamera(this.camera);
            yield break;
        }
    }
}
