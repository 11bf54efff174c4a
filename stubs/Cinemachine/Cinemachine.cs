// Stand-in for Cinemachine: virtual cameras with their priority, look-at target and composer, and
// the brain, as plain holders.
using UnityEngine;

namespace Cinemachine
{
    public sealed class CinemachineVirtualCamera : Behaviour
    {
        public int Priority = 10;
        public Transform LookAt;
        public GameObject VirtualCameraGameObject => gameObject;

        /// <summary>The pipeline component of that type, kept on the camera's object.</summary>
        public T GetCinemachineComponent<T>() where T : Component => GetComponent<T>();
    }

    public sealed class CinemachineComposer : Behaviour
    {
        public float m_DeadZoneWidth;
        public float m_DeadZoneHeight;
        public float m_HorizontalDamping;
        public float m_VerticalDamping;
        public Vector3 m_TrackedObjectOffset;
    }

    public sealed class CinemachineBrain : Behaviour
    {
    }
}
