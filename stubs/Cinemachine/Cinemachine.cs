// Stand-in for Cinemachine: virtual cameras with their priority, look-at target and composer as
// plain holders, and the brain, which puts its own object at the live virtual camera's pose each
// frame after the scripts' LateUpdate.
using System.Linq;
using UnityEngine;
using UnityEngine.Hosting;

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
        /// <summary>The live camera is the active one of highest Priority.</summary>
        internal void Drive()
        {
            CinemachineVirtualCamera live = Engine.SceneObjects.Select(g => g.GetComponent<CinemachineVirtualCamera>())
                .Where(c => c != null && c.enabled).OrderByDescending(c => c.Priority).FirstOrDefault();
            if (!enabled || live == null) return;
            transform.position = live.transform.position;
            transform.rotation = live.transform.rotation;
        }
    }
}
