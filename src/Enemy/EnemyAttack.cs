/*
 * Runs an enemy's attack loop on each physics step. A wide detection sphere locks onto the player
 * and halts movement. A smaller attack or shoot sphere then decides whether the melee or shoot
 * animation plays. Movement resumes when the player leaves that sphere or, for a shooter, is out
 * of sight. HitPlayer and Shoot act on colliders found by the latest FixedUpdate. Spawned and
 * StopAttack restart and end the loop for pooled reuse.
 */
using System.Collections.Generic;
using Enemy;
using Player;
using Standard_Assets.Characters.ThirdPersonCharacter.Scripts;
using UnityEngine;

namespace Enemy
{
    public class EnemyAttack : MonoBehaviour, IPoolableComponent
    {
        [SerializeField] private float _radiusAttack;
        [SerializeField] private LayerMask _layerMaskPlayer;
        [SerializeField] private LayerMask _layerMaskEnvironment;
        [SerializeField] private bool _isShooter;
        [SerializeField] private bool _isFlying;
        [SerializeField] private float _radiusShoot;
        [SerializeField] private GameObject _bullet;
        [SerializeField] private Transform _shootPoint;

        /// <summary>
        /// Maps pre-spawned pool objects to their BulletView, so Shoot can find one without
        /// GetComponent; it is filled once by SetDictionaries.
        /// </summary>
        private Dictionary<GameObject, BulletView> _bulletViews = new Dictionary<GameObject, BulletView>();
        
        private Animator _animator;
        private float _radiusDetectPlayer;
        private EnemyParameters _enemyParameters;
        private EnemyTargetSetter _enemyTargetSetter;
        /// <summary>
        /// True from the step the player is first detected until the player leaves the attack or
        /// shoot sphere or, for a shooter, is not visible.
        /// </summary>
        private bool _haveFinalTarget;
        private Collider[] _playerColliders;
        private PlayerHealth _playerHealth;
        private int _damage;
        private AICharacterControl _aiCharacterController;
        private FlyingCharacterController _flyingCharacterController;
        private Ray _rayLookingPlayer;
        private Transform _playerTransform;
        private bool _isDie;
        private EnemySounds _enemySounds;

        private void Awake()
        {
            _enemySounds = GetComponent<EnemySounds>();
            
            _enemyParameters = GetComponent<EnemyParameters>();
            _animator = GetComponent<Animator>();

            // Flying enemies use their own controller and an air animation pose, while ground
            // enemies use the AI controller and target setter, so only one of the two controller
            // fields is set.
            if (_isFlying)
            {
                _flyingCharacterController = GetComponent<FlyingCharacterController>();
                _animator.SetBool("OnGround", false);
                _animator.SetFloat("JumpLeg", -.9f);
            }
            else
            {
                _aiCharacterController = GetComponent<AICharacterControl>();
                _enemyTargetSetter = GetComponent<EnemyTargetSetter>();
            }

            // Publishes the flag so EnemyHealth can turn on gravity when a flying enemy dies.
            _enemyParameters.IsFlying = _isFlying;
            _playerHealth = FindObjectOfType<PlayerHealth>();

            // The bullet map is filled only when this delayed call runs, 1.4 seconds after Awake.
            Invoke("SetDictionaries", 1.4f);
        }

        private void Start()
        {
            _damage = _enemyParameters.Damage;
            _radiusDetectPlayer = _enemyParameters.RadiusDetectPlayer;
        }

        private void SetDictionaries()
        {
            var prespawnGameObjects = PrefabPoolingSystem.GetAllPrespownGO();

            for (int i = 0; i < prespawnGameObjects.Count; i++)
            {
                var component = prespawnGameObjects[i].GetComponent<BulletView>();
                if(component != null)
                    _bulletViews.Add(prespawnGameObjects[i], component);
            }
            Debug.Log("_bulletViews.Count"+_bulletViews.Count);
        }

        private void FixedUpdate()
        {
            if (_isDie)
                return;

            _playerColliders = Physics.OverlapSphere(transform.position, _radiusDetectPlayer, _layerMaskPlayer);

            // First detection in the wide sphere locks onto the player and halts movement; later
            // steps skip this block while _haveFinalTarget stays true.
            if (_playerColliders.Length != 0 && !_haveFinalTarget)
            {
                _haveFinalTarget = true;
                _playerColliders = new Collider[0];

                if (_isFlying)
                    _flyingCharacterController.SetMove(false);
                else
                    _aiCharacterController.SetStop(true);
            }

            if (_haveFinalTarget)
            {
                if (_isShooter)
                    _playerColliders = Physics.OverlapSphere(transform.position, _radiusShoot, _layerMaskPlayer);
                else
                    _playerColliders = Physics.OverlapSphere(transform.position, _radiusAttack, _layerMaskPlayer);

                if (_playerColliders.Length != 0)
                {
                    // Facing the player first also aims the visibility ray, which is cast along
                    // the enemy's forward axis.
                    transform.LookAt(_playerColliders[0].transform);
                    
                    if (_isShooter)
                    {
                        if (IsPlayerVisible())
                        {
                            _animator.SetBool("IsShoot", true);
                        }
                        else
                        {
                            // Losing sight resumes the chase and clears the lock, so the next step
                            // runs detection again and may stop the enemy once more.
                            if (_isFlying)
                                _flyingCharacterController.SetMove(true);
                            else
                                _aiCharacterController.SetStop(false);

                            _animator.SetBool("IsShoot", false);
                            _haveFinalTarget = false;
                        }
                    }
                    else
                    {
                        _animator.SetBool("IsAttack", true);
                    }
                }
                else
                {
                    // The player left the attack or shoot sphere, so movement resumes, the
                    // matching animation stops and the lock is dropped.
                    if (_isFlying)
                        _flyingCharacterController.SetMove(true);
                    else
                        _aiCharacterController.SetStop(false);

                    if (_isShooter)
                        _animator.SetBool("IsShoot", false);
                    else
                        _animator.SetBool("IsAttack", false);

                    _haveFinalTarget = false;
                }
            }
        }

        /// <summary>
        /// Casts from one unit above the pivot along forward, hitting only _layerMaskEnvironment.
        /// The player counts as visible only if the first hit is tagged Player, so the player's
        /// collider must be on a layer in that mask.
        /// </summary>
        private bool IsPlayerVisible()
        {
            RaycastHit hit;
            bool isHit = Physics.Raycast(transform.position + Vector3.up, transform.TransformDirection(Vector3.forward),
                out hit, Mathf.Infinity, _layerMaskEnvironment);
            if (isHit)
                Debug.DrawRay(transform.position + Vector3.up, transform.TransformDirection(Vector3.forward) * hit.distance, Color.yellow);

            return isHit && hit.collider.CompareTag("Player");
        }

        /// <summary>
        /// Damages only if the player found in the last step is within _radiusAttack plus one unit;
        /// e.g. radius 2 hits at distance 2.8 but not at 3.2.
        /// </summary>
        public void HitPlayer()
        {
            if (_playerColliders.Length != 0)
            {
                float distance = (_playerColliders[0].transform.position - transform.position).magnitude;
                if (_radiusAttack + 1 >= distance)
                {
                    float pitch = Random.Range(.7f, 1f);
                    _enemySounds.PlaySound("MonsterAttack1", pitch);
                    _playerHealth.TakeHealth(_damage, transform);
                }
            }
        }

        /// <summary>
        /// Aims a pooled bullet one unit above the player's pivot with this enemy's damage; the
        /// indexer throws KeyNotFoundException if the spawned object is not in the bullet map.
        /// </summary>
        public void Shoot()
        {
            if (_playerColliders.Length != 0)
            {
                var go = PrefabPoolingSystem.Spawn(_bullet, _shootPoint.position, Quaternion.identity);
                BulletView bulletView = _bulletViews[go];
                Vector3 targetPosition = _playerColliders[0].transform.position + Vector3.up ;
                bulletView.SetBullet(targetPosition, _damage);    
                
                float pitch = Random.Range(.7f, 1f);
                _enemySounds.PlaySound("MonsterShoot", pitch);
            }
        }

        /// <summary>
        /// Freezes the loop and movement on death and retags the object away from Enemy; Spawned
        /// undoes the flag and the tag.
        /// </summary>
        public void StopAttack()
        {
            _isDie = true;

            if (_aiCharacterController)
                _aiCharacterController.SetStop(true);
            else
                GetComponent<FlyingCharacterController>().SetMove(false);
            
            gameObject.tag = "DieEnemy";
        }

        /// <summary>
        /// Multiplies the current radius, so factors compound: 2 scaled by 1.2 and then by 1.1
        /// gives 2.64.
        /// </summary>
        public void SetRadiusAttack(float koefRadius = 1)
        {
            _radiusAttack *= koefRadius;
        }

        private void OnDrawGizmos()
        {
            Gizmos.color = Color.red;
            Gizmos.DrawWireSphere(transform.position, _radiusAttack);
            Gizmos.color = Color.yellow;
            Gizmos.DrawWireSphere(transform.position, _radiusDetectPlayer);
            Gizmos.color = Color.blue;
            Gizmos.DrawWireSphere(transform.position, _radiusShoot);
        }

        public void Spawned()
        {
            SetRadiusAttack();

            _playerTransform = GameObject.FindGameObjectWithTag("Player").transform;
            _isDie = false;
            gameObject.tag = "Enemy";
        }

        public void Despawned()
        {
        }
    }
}
