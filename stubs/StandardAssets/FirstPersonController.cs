// Stand-in for the Standard Assets' first person controller: only its mouse look sensitivities,
// which the game sets. The console device turns the camera itself.
using System;
using UnityEngine;

namespace UnityStandardAssets.Characters.FirstPerson
{
    public class FirstPersonController : MonoBehaviour
    {
        public MouseLook MMouseLook = new MouseLook();
    }

    [Serializable]
    public class MouseLook
    {
        public float XSensitivity = 2f;
        public float YSensitivity = 2f;
    }
}
