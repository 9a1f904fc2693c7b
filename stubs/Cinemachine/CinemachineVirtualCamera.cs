// Stand-in for Cinemachine's CinemachineVirtualCamera and its framing-transposer body (package not available here): data holders.
using UnityEngine;

namespace Cinemachine
{
    public class CinemachineComponentBase : MonoBehaviour { }

    public class CinemachineFramingTransposer : CinemachineComponentBase
    {
        public float m_ScreenY = 0.5f;
    }

    public class CinemachineVirtualCamera : MonoBehaviour
    {
        public Transform m_Follow;

        // The pipeline components are added to the camera's GameObject by the scene (host).
        public T GetCinemachineComponent<T>() where T : CinemachineComponentBase { return GetComponent<T>(); }
    }
}
