/*
 * Tracks an enemy's hit points and runs its death. At zero health it plays a death sound, may drop
 * a pooled item, grants the reward, sets the death animation and lets a flying body fall. Stats
 * are reloaded from EnemyParameters on each pool spawn. SetScale resizes the body and the attack
 * radius together, and OnDie returns the object to the pool.
 */
using DefaultNamespace;
using Standard_Assets.Characters.ThirdPersonCharacter.Scripts;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Enemy
{
    public class EnemyHealth : MonoBehaviour, IPoolableComponent
    {
        [SerializeField] private GameObject _itemPrefab;
        [SerializeField] private GameObject _deathEffect;
        [SerializeField] private EnemyParameters _enemyParameters;
        [SerializeField] private bool _testPers;

        private EnemySounds _enemySounds;
        private float _health;
        private float _curentHealth;
        private float _chanceDropItem;
        private int _goldMin;
        private int _goldMax;
        private float _goldDelay;
        private Vector3 _startSize;
        private float _speed;
        private Animator _animator;
        private bool _isDie;

        [SerializeField] private SkinnedMeshRenderer meshRenderer;
        private Material _material;
        private Rigidbody _rigidbody;
        private EnemyAttack _enemyAttack;

        public float CurentHealth
        {
            get => _curentHealth;
            private set => _curentHealth = value;
        }

        public float Health
        {
            get => _health;
            private set => _health = value;
        }

        public float Speed
        {
            get => _speed;
            private set => _speed = value;
        }

        private void Awake()
        {
            _enemySounds = GetComponent<EnemySounds>();
            _enemyAttack = GetComponent<EnemyAttack>();
            // sharedMaterial is the asset shared by every renderer that uses it, so the _Light
            // value set for build index 1 or 6 applies to all of them.
            _material = meshRenderer.sharedMaterial;
            if (SceneManager.GetActiveScene().buildIndex == 1)
            {
                _material.SetFloat("_Light", 1f);
            }

            if (SceneManager.GetActiveScene().buildIndex == 6)
            {
                _material.SetFloat("_Light", 2f);
            }
        }

        private void Start()
        {
            if (!_enemyParameters)
                _enemyParameters = GetComponent<EnemyParameters>();

            _rigidbody = _enemyParameters.Rigidbody;

            // Stats and the animator are loaded here only when _testPers is set; otherwise Spawned
            // loads them.
            if (!_testPers)
                return;

            _animator = GetComponent<Animator>();
            _health = _enemyParameters.Health;
            _curentHealth = _health;
            _chanceDropItem = _enemyParameters.ChanceDropItem;
            _goldMin = _enemyParameters.GoldMin;
            _goldMax = _enemyParameters.GoldMax;
            _goldDelay = _enemyParameters.GoldDelay;
        }

        /// <summary>
        /// Health may drop below zero. _isDie lets the death branch run only once, and any later
        /// hit falls to the else branch and plays the hit sound.
        /// </summary>
        public void TakeHealth(float value, bool isFX = true)
        {
            _curentHealth -= value;

            if (_curentHealth <= 0f && !_isDie)
            {
                // Integer Random.Range excludes its upper bound, so this picks clip 1 or 2.
                int rand = Random.Range(1, 3);
                _enemySounds.PlaySound("Monster_death_" + rand);

                // Yields 0..99 compared with <, so a chance of 0 never drops and 100 always drops.
                if (Random.Range(0, 100) < _chanceDropItem)
                {
                    var item = PrefabPoolingSystem.Spawn(_itemPrefab, transform.position + Vector3.up,
                        _itemPrefab.transform.rotation);
                    item.GetComponent<ItemView>().Init(_goldMin, _goldMax, _goldDelay);
                }

                GameManager.Instance.GiveRewardForEnemy();

                _isDie = true;

                _animator.SetBool("IsDie", true);
                _animator.SetBool("IsAttack", false);
                _animator.SetBool("IsShoot", false);

                // IsFlying is written by EnemyAttack; turning on gravity and non-kinematic physics
                // lets a flying corpse drop.
                if (_enemyParameters.IsFlying)
                {
                    _rigidbody.useGravity = true;
                    _rigidbody.isKinematic = false;
                }
            }
            else
            {
                float pitchHit = Random.Range(0.95f, 1.25f);
                _enemySounds.PlaySound("BloodyHit", pitchHit);
            }
        }

        public void OnDie()
        {
            PrefabPoolingSystem.Despawn(gameObject);
        }

        /// <summary>
        /// Draws one factor between min and max and applies it to both scale and attack radius;
        /// e.g. a range of 0.8 to 1.2 that draws 1.1 makes the body and its reach 10% larger.
        /// </summary>
        public void SetScale(float min, float max)
        {
            var currentScale = transform.localScale;
            var koef = Random.Range(min, max);
            currentScale *= koef;

            transform.localScale = currentScale;
            _enemyAttack.SetRadiusAttack(koef);
        }

        /// <summary>
        /// Resets the death state and reloads every stat so a reused object starts fresh, and saves
        /// the current scale for Despawned to restore.
        /// </summary>
        public void Spawned()
        {
            if (!_animator)
                _animator = GetComponent<Animator>();

            _animator.SetBool("IsDie", false);
            _isDie = false;

            if (!_enemyParameters)
                _enemyParameters = GetComponent<EnemyParameters>();

            _health = _enemyParameters.Health;
            _curentHealth = _health;
            _chanceDropItem = _enemyParameters.ChanceDropItem;
            _goldMin = _enemyParameters.GoldMin;
            _goldMax = _enemyParameters.GoldMax;
            _goldDelay = _enemyParameters.GoldDelay;
            _speed = _enemyParameters.Speed;
            _startSize = transform.localScale;
        }

        public void Despawned()
        {
            transform.localScale = _startSize;
        }
    }
}
