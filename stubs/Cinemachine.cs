// Stand-in for Cinemachine: a virtual camera with its lens's field of view, and no camera brain.
using UnityEngine;

namespace Cinemachine
{
    public struct LensSettings
    {
        public float FieldOfView;
    }

    public class CinemachineVirtualCamera : MonoBehaviour
    {
        public LensSettings m_Lens = new LensSettings { FieldOfView = 60 };
        public override string ToString() => $"CinemachineVirtualCamera{(enabled ? "" : " off")} fov {m_Lens.FieldOfView:0.#}";
    }
}
