/*
 * Turns this object every frame to face a target on the horizontal plane, and shows or hides its
 * first child as the visible arrow.
 */
using UnityEngine;

namespace Player
{
    public class ArrowView : MonoBehaviour
    {
        private Transform _target;

        public void SetTarget(Transform target)
        {
            _target = target;
        }
        
        public void SetVisible(bool value)
        {
            transform.GetChild(0).gameObject.SetActive(value);
        }
        
        private void Update()
        {
            if (_target)
            {
                // The target's height is swapped for this object's own height, so the arrow only
                // turns about the vertical axis.
                transform.rotation = Quaternion.LookRotation(
                    new Vector3(_target.position.x, transform.position.y, _target.position.z) -
                    transform.position,
                    Vector3.up);
            }
        }
    }
}
