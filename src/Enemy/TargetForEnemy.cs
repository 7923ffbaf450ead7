/*
 * Marks an object as a possible enemy target and exposes whether it is final.
 */
using UnityEngine;

namespace Enemy
{
    public class TargetForEnemy : MonoBehaviour
    {
        [SerializeField] private bool _isFinalTarget;

        public bool IsFinalTarget
        {
            get => _isFinalTarget;
            set => _isFinalTarget = value;
        }
    }
}
