// Stand-in for the Cinemachine package: a virtual camera that, after each frame's updates, moves
// the main camera onto its Follow target. It is not Cinemachine's code.
using UnityEngine;

namespace Cinemachine
{
    public class CinemachineTransposer
    {
    }

    public class CinemachineVirtualCamera : MonoBehaviour
    {
        public Transform Follow;
        CinemachineTransposer transposer = new CinemachineTransposer();

        public T GetCinemachineComponent<T>() where T : class
        {
            return transposer as T;
        }

        void LateUpdate()
        {
            Camera main = Camera.main;
            if (Follow != null && main != null)
            {
                Vector3 target = Follow.position;
                main.transform.position = new Vector3(target.x, target.y, main.transform.position.z);
            }
        }
    }
}
