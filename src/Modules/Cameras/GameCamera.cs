/*
 * Holds the game camera's active rig and post-process volume. ChangeCamera instantiates a rig
 * under the container, initializes it with the stored game status and destroys the previous rig.
 * Transition runs a transition on the current rig as a coroutine.
 */
using Modules.GameLoop;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;

namespace Modules.Cameras
{
    public interface IGameCamera
    {
        void ChangeProfile(PostProcessProfile profile);
        void ChangeCamera(CameraController cameraController);

        Coroutine Transition(ECameraTransition transition);
        void SetGameStatus(IGameStatus gameStatus);
    }

    public class GameCamera : MonoBehaviour, IGameCamera
    {
        private IGameStatus GameStatus { get; set; }

        [SerializeField] private Transform container;
        [SerializeField] private PostProcessVolume postProcessVolume;

        private CameraController ActiveCamera { get; set; }

        public void ChangeCamera(CameraController cameraController)
        {
            var camera = Instantiate(cameraController, Vector3.zero, Quaternion.identity, container)
                .GetComponent<CameraController>();
            
            // Uses whatever GameStatus holds at this moment, so SetGameStatus must be called
            // before ChangeCamera for the rig to follow anything.
            camera.Init(GameStatus);
            
            // The old rig is destroyed only after the new one has been initialized.
            if (ActiveCamera)
            {
                Destroy(ActiveCamera.gameObject);
            }
            
            ActiveCamera = camera;
        }
        
        public void ChangeProfile(PostProcessProfile profile)
        {
            postProcessVolume.profile = profile;
        }

        /// <summary>
        /// Requires ChangeCamera to have been called first. Callers can yield on the returned
        /// Coroutine.
        /// </summary>
        public Coroutine Transition(ECameraTransition transition) => StartCoroutine(ActiveCamera.ExecuteTransition(transition));

        public void SetGameStatus(IGameStatus gameStatus)
        {
            GameStatus = gameStatus;
        }
    }
}
