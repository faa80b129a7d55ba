/*
 * On every LateUpdate, places the virtual camera's follow target relative to the game corridor, so
 * the camera trails the aircraft at an offset from the corridor centre scaled by cameraLag.
 */
using System.Collections;
using UnityEngine;

namespace Modules.Cameras
{
    public class FollowAircraftController : CameraController
    {
        [SerializeField] private float cameraLag;
        [SerializeField] private Transform animatedFollowTarget;
        private Transform followTarget;
        private Vector3 cameraVelocity;
        
        public override void Init(Modules.GameLoop.IGameStatus gameStatus)
        {
            base.Init(gameStatus);
            // Captures the Follow transform once. Init must run before LateUpdate, because
            // LateUpdate reads GameStatus.
            followTarget = VirtualCamera.Follow;
        }

        public override IEnumerator ExecuteTransition(ECameraTransition transition)
        {
            yield return base.ExecuteTransition(transition);
        }

        private void LateUpdate()
        {
            Rect corridorRect = GameStatus.CorridorBounds();
            Vector3 aircraftPosition = GameStatus.Aircraft.transform.position;
            
            var ratioXY = GetRatio(aircraftPosition, corridorRect);
            var ratioX = ratioXY.x; 
            var ratioY = ratioXY.y;
            
            // The corridor width cancels out, so x = centre + offset / cameraLag. With centre 0,
            // width 20, aircraft at 6 and lag 2, the ratio is 0.15 and x = 3, before
            // animatedFollowTarget's position is added.
            var position = new Vector3(corridorRect.center.x + corridorRect.width * ratioX, corridorRect.center.y + corridorRect.height * ratioY, GameStatus.Aircraft.Position.z)
                           + animatedFollowTarget.position;

            if (followTarget)
            {
                followTarget.position = position;
            }
        }

        private Vector2 GetRatio(Vector3 aircraftPosition, Rect corridor)
        {
            // A corridor of zero width or height gives a ratio of 0, which keeps the camera on the
            // centre along that axis.
            float xratio = corridor.width > 0 ? (aircraftPosition.x - corridor.center.x) / (corridor.width * cameraLag) : 0;
            float yratio = corridor.height > 0 ? (aircraftPosition.y - corridor.center.y) / (corridor.height * cameraLag) : 0;

            return new Vector2(xratio, yratio);
        }
    }
}
