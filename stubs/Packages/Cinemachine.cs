// Stand-in for Cinemachine (camera rigs): the mixing camera's child weights.
using UnityEngine;

namespace Cinemachine
{
    // Blends its child virtual cameras by weight; the weights are only stored.
    public class CinemachineMixingCamera : MonoBehaviour
    {
        public float m_Weight0;
        public float m_Weight1;
    }
}
