/*
 * Copies the head bone's world position onto this object every physics step.
 */
using UnityEngine;

namespace Enemy
{
    public class HeadController : MonoBehaviour
    {
        [SerializeField] private Transform _headBone;

        private void FixedUpdate()
        {
            transform.position = _headBone.position;
        }
    }
}
