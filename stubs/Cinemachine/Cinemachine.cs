// Stand-in for Cinemachine (Cinemachine): virtual cameras and the brain keep their settings; no camera is driven.
using UnityEngine;

namespace Cinemachine
{
    public abstract class CinemachineVirtualCameraBase : MonoBehaviour
    {
        [SerializeField] private int m_Priority = 10;

        public int Priority { get => m_Priority; set => m_Priority = value; }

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

    public class CinemachineBrain : MonoBehaviour
    {
        /// <summary>The enabled virtual camera with the highest priority (the one Cinemachine would show).</summary>
        public CinemachineVirtualCameraBase ActiveVirtualCamera
        {
            get
            {
                CinemachineVirtualCameraBase best = null;
                foreach (var cam in FindObjectsOfType<CinemachineVirtualCameraBase>())
                {
                    if (!cam.enabled || !cam.gameObject.activeInHierarchy) continue;
                    if (best == null || cam.Priority >= best.Priority) best = cam;
                }
                return best;
            }
        }
    }
}
