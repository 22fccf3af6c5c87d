// Stand-in for Unity's Cinemachine package: virtual cameras are switched on and off; an impulse
// prints a line. Nothing is drawn.
using UnityEngine;

namespace Cinemachine
{
    public class CinemachineVirtualCamera : MonoBehaviour
    {
        public Transform LookAt;
    }

    public class CinemachineImpulseSource : MonoBehaviour
    {
        public void GenerateImpulse() => Engine.Log("[impulse] " + gameObject.name);
    }
}
