/*
 * Moves a flying enemy straight toward the player at _speed units per second while movement is
 * enabled, and keeps it facing the player every frame.
 */
using UnityEngine;

namespace Enemy
{
    public class FlyingCharacterController : MonoBehaviour, IPoolableComponent
    {
        [SerializeField] private float _speed = 4f;

        private Transform _target;
        private bool _isCanMove;
        private Rigidbody _rigidbody;

        private void Awake()
        {
            _rigidbody = GetComponent<Rigidbody>();
        }

        private void Update()
        {
            if (_isCanMove)
                transform.position = Vector3.MoveTowards(transform.position, _target.position, Time.deltaTime * _speed);

            transform.LookAt(_target);
        }

        public void SetMove(bool isCanMove)
        {
            _isCanMove = isCanMove;
        }

        /// <summary>
        /// Each spawn makes the body kinematic, lifts it 7 to 10 units above the spawn point, finds
        /// the Player-tagged object and enables movement.
        /// </summary>
        public void Spawned()
        {
            _rigidbody.isKinematic = true;

            float jumpOffset = Random.Range(7f, 10f);
            transform.position = new Vector3(transform.position.x, transform.position.y + jumpOffset, transform.position.z);

            _target = GameObject.FindGameObjectWithTag("Player").transform;

            SetMove(true);
        }

        public void Despawned()
        {
        }
    }
}
