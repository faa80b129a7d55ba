// Stand-in for Cinemachine (Cinemachine): virtual cameras and the brain keep their settings; no camera is driven.
using UnityEngine;

namespace Cinemachine
{
    public abstract class CinemachineVirtualCameraBase : MonoBehaviour
    {
        public abstract Transform Follow { get; set; }
        public abstract Transform LookAt { get; set; }
    }

    public class CinemachineVirtualCamera : CinemachineVirtualCameraBase
    {
        [SerializeField] private Transform m_LookAt;
        [SerializeField] private Transform m_Follow;

        public override Transform Follow { get => m_Follow; set => m_Follow = value; }
        public override Transform LookAt { get => m_LookAt; set => m_LookAt = value; }
    }

    // Named by the camera prefab; Cinemachine would drive the camera from the live virtual camera.
    public class CinemachineBrain : MonoBehaviour
    {
    }
}
