// Stand-in for the Unity-chan sample's spring bones (namespace UnityChan): a bone leans with the
// force it is given.
using UnityEngine;

namespace UnityChan
{
    public class SpringManager : MonoBehaviour
    {
        public SpringBone[] springBones;
    }

    public class SpringBone : MonoBehaviour
    {
        public Vector3 springForce;

        void Update()
        {
            transform.localRotation = Quaternion.Euler(0f, 0f, -springForce.x * 2000f);
        }
    }
}
