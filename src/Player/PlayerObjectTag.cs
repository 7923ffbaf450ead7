/*
 * For an FPSPlayer-tagged object, disables the first-person controller at start. After 0.2 seconds
 * it moves the object to its parent's position and rotation, then enables the controller again;
 * other tags do nothing.
 */
using UnityStandardAssets.Characters.FirstPerson;
using UnityEngine;

namespace Player
{
    public class PlayerObjectTag : MonoBehaviour
    {
        public PlayerTag PlayerTag;
        private FirstPersonController _firstPersonController;
        private Transform _parentTransform;

        private void Start()
        {
            if (PlayerTag == PlayerTag.FPSPlayer)
            {
                _firstPersonController = GetComponent<FirstPersonController>();
                _firstPersonController.enabled = false;
                Invoke(nameof(MovePlayer), 0.2f);
            }
        }

        private void MovePlayer()
        {
            // Needs a parent transform at the moment the delayed call runs.
            _parentTransform = transform.parent;
            transform.position = _parentTransform.position;
            transform.rotation = _parentTransform.rotation;
            _firstPersonController.enabled = true;
        }
    }
}
