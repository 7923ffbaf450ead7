/*
 * Holds target references and a timer but defines no behaviour.
 */
using UnityEngine;

namespace Enemy
{
    public class EnemyTargetSetter : MonoBehaviour
    {
        private TargetForEnemy[] _targetsForEnemy;
        private Transform _finalTarget;
        private float _startTimer = 3;
    }
}
