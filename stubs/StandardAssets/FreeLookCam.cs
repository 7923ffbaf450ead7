// Stand-in for the Standard Assets' free look camera: only its turn speed, which the game sets.
using UnityEngine;

namespace Standard_Assets.Cameras.Scripts
{
    public class FreeLookCam : MonoBehaviour
    {
        public float MTurnSpeed = 1.5f;
    }
}
