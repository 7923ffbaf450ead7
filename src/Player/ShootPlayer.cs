/*
 * Fires automatically whenever the camera's forward ray rests on an enemy-tagged collider, no
 * faster than the current weapon's fire rate. Start loads the weapon, its view objects and
 * animator, and the player's power stats. SetDictionaries maps pooled prespawned objects to their
 * health and damage-text components, so Update can look them up by the object that was hit. Each
 * shot damages the enemy, spawns damage text and blood from the pool, updates the enemy health bar
 * and counts headshots in GameManager. StartPower multiplies Damage for a while.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DefaultNamespace;
using Enemy;
using UnityEngine;
using Weapon_Player;

namespace Player
{
    public class ShootPlayer : MonoBehaviour
    {
        [SerializeField] private PlayerDatabase _playerDatabase;
        [SerializeField] private GameObject _powerEffect;
        [SerializeField] private WeaponDatebase _weaponDatebase;
        [SerializeField] private PlayerWeaponView _playerWeaponView;
        [SerializeField] private TypePers _typePers;
        [SerializeField] private GameObject _bloodSplash;
        [SerializeField] private GameObject _effectDamage;
        [SerializeField] private GameObject _muzzleFlare;
        [SerializeField] private GameObject _cartrigeEffect;
        private Animator _animator;
        [SerializeField] private Camera _camera;
        private Vector3 _hitPosition;
        private Vector3 _centerScreen;
        private Transform _posShoot;
        private Transform _posCartrige;
        [SerializeField] private LayerMask _leyerEnemyAndEnvironment;
        [SerializeField] private GameObject _handsPistol;
        [SerializeField] private GameObject _handsRifle;
        private Ray _ray;
        private RaycastHit _hit;
        private EnemyHealth _enemyHp;
        private List<Weapon> _weapons = new List<Weapon>();
        private Dictionary<GameObject, EnemyHealth> _enemyHealths = new Dictionary<GameObject, EnemyHealth>();
        private Dictionary<GameObject, DamageTextEffect> _damageTextEffect = new Dictionary<GameObject, DamageTextEffect>();
        private bool _canShoot;
        private float _shootRate;
        private float _shootTimer;
        private float _raycastTimer;
        private bool _isPowerOn;
        private float _multipleForDamage;
        private float _powerTime;
        private float _currentPowerTime;
        private float _damage;
        private Ui.UiManager _uiManager;
        /// <summary>
        /// Seconds the enemy health bar stays up after the last hit.
        /// </summary>
        private const float _enemyHpTimer = 3f;
        private float _currentEnemyHpTimer;
        private string _nameWeapon;
        private bool _isBigAim;
        private float _aimTimer;
        /// <summary>
        /// Minimum seconds between changes of the aim reticle's size; it also sets the FPS
        /// animation speed and the gizmo radius.
        /// </summary>
        private const float AIM_CHANGE_TIME = 0.3f;
        private bool _isDead;
        private Coroutine _powerCoroutine;
        
        private float ShootRate
        {
            get => _shootRate;
            set
            {
                _shootRate = value;
                if (_typePers == TypePers.FPS)
                {
                    // FPS animation speed scales inversely with the fire interval, so 0.3 / 0.15
                    // gives speed 2. _animator must be set before this setter runs, as it is in
                    // Start.
                    _animator.speed = AIM_CHANGE_TIME / _shootRate;
                }
            }
        }
        
        public float Damage {
            // While power is on, Damage is multiplied: 20 with a PowerCount of 2 returns 40.
            get =>  _isPowerOn ? _damage * _multipleForDamage : _damage; 
            set => _damage = value;
        }
        
        public bool IsDead
        {
            get => _isDead;
            set => _isDead = value;
        }
        
        private void Awake()
        {
            // Called by name after a 1.5-second delay; Update's dictionary lookups depend on what
            // it stores.
            Invoke("SetDictionaries", 1.5f);
        }

        private void Start()
        {
            _powerEffect.SetActive(false);
            _weapons = _weaponDatebase.GetAll();
            var nameW = (WeaponController.Instance.GetCurrentWeaponName());
            var weapon = _weapons.SingleOrDefault(w => w.Name == nameW);
            _posShoot = _playerWeaponView.GetShootPoint(weapon.Name);
            _posCartrige = _playerWeaponView.GetCartrigePoint(weapon.Name);
            if (_typePers == TypePers.FPS)
            {
                _animator = _playerWeaponView.AnimatorWep(weapon.Name);
            }
            else
            {
                _animator = GetComponent<Animator>();
            }
            Damage = weapon.Damage;
            ShootRate = weapon.Shootrate;
            // The first shot waits one full fire interval.
            _shootTimer = ShootRate;
            _raycastTimer = ShootRate / 2;
            _playerWeaponView.SetCurrentWeaponVisible(weapon.Name, true);
            if (_typePers == TypePers.FPS)
            {
                // These three weapons use pistol hands; every other weapon uses rifle hands.
                if (weapon.Name == NameWeapon.Revolver.ToString() || weapon.Name == NameWeapon.Desert_Eagle.ToString() || weapon.Name == NameWeapon.Colt_Python.ToString())
                {
                    _handsPistol.SetActive(true);
                    _handsRifle.SetActive(false);
                }
                else
                {
                    _handsPistol.SetActive(false);
                    _handsRifle.SetActive(true);
                }
            }
            else
            {
                // Third-person mode aims from the main camera instead of the serialized one.
                _camera = Camera.main;
            }
            _centerScreen = new Vector3(0.5f, 0.5f, 0);
            var player = _playerDatabase.Get();
            _multipleForDamage = player.PowerCount;
            _powerTime = player.PowerTime;
            _uiManager = FindObjectOfType<Ui.UiManager>();
            _currentEnemyHpTimer = _enemyHpTimer;
            _nameWeapon = WeaponController.Instance.GetCurrentWeaponName();
        }
        
        /// <summary>
        /// Objects without EnemyHealth or DamageTextEffect are skipped. Each entry is keyed by the
        /// pooled object's own GameObject, so hits must resolve to these objects.
        /// </summary>
        private void SetDictionaries()
        {
            List<GameObject> enemyAndItemSpownGO = PrefabPoolingSystem.GetAllPrespownGO();
            for (int i = 0; i < enemyAndItemSpownGO.Count; i++)
            {
                var enemyHealth = enemyAndItemSpownGO[i].GetComponent<EnemyHealth>();
                DamageTextEffect damageText = enemyAndItemSpownGO[i].GetComponent<DamageTextEffect>();
                if (enemyHealth != null)
                {
                    _enemyHealths.Add(enemyAndItemSpownGO[i], enemyHealth);
                }
                if (damageText != null)
                {
                    _damageTextEffect.Add(enemyAndItemSpownGO[i], damageText);
                }
            }
        }

        /// <summary>
        /// A new pickup restarts the coroutine with the full time, so durations reset rather than
        /// add up.
        /// </summary>
        public void StartPower()
        {
            _currentPowerTime = _powerTime;
            _isPowerOn = true;
            if (_powerCoroutine != null)
            {
                StopCoroutine(_powerCoroutine);
            }
            _powerCoroutine = StartCoroutine(PowerDamege());
        }

        /// <summary>
        /// Counts down in whole seconds: a PowerTime of 5 ends after five waits, and 2.5 ends after
        /// three.
        /// </summary>
        IEnumerator PowerDamege()
        {
            _powerEffect.SetActive(true);
            while (_currentPowerTime > 0)
            {
                yield return new WaitForSeconds(1);
                _currentPowerTime--;
            }
            _isPowerOn = false;
            _powerEffect.SetActive(false);
        }
        
        private void Update()
        {
            // The ray runs from the camera along its forward axis, through the centre of the view.
            _ray = new Ray(_camera.transform.position, _camera.transform.forward);
            _shootTimer -= Time.deltaTime;
            // While the weapon cools down the whole frame is skipped, including the health bar
            // fade and the aim timer.
            if (_shootTimer >= 0)
            {
                return;
            }
            // Unlimited range against the enemy and environment layers; nothing fires once IsDead
            // is set.
            if (Physics.Raycast(_ray, out _hit, Mathf.Infinity, _leyerEnemyAndEnvironment ) && !IsDead)
            {
                _hitPosition = _hit.point;
                if ((_hit.collider.CompareTag("Enemy")))
                {
                    Shoot();
                    // Head colliders are looked up by their root object and take 1.5 times Damage,
                    // so 20 becomes 30. Head hits pass false to TakeHealth and body hits pass
                    // true.
                    if (_hit.collider.name == "Head")
                    {
                        _enemyHp = _enemyHealths[_hit.collider.transform.root.gameObject];
                        _enemyHp.TakeHealth(Damage * 1.5f, false);
                        // The spawned damage text must be one of the prespawned pool objects,
                        // since it is found through the dictionary.
                        GameObject damageText = PrefabPoolingSystem.Spawn(_effectDamage, _hit.point, 
                            Quaternion.LookRotation(Vector3.forward));
                        _damageTextEffect[damageText].SetText(Damage * 1.5f, Color.red);
                        GameManager.Instance.HeadshotsCurrent++;
                    }
                    else
                    {
                        // Body hits look up the collider's own GameObject, so a body collider must
                        // sit on a mapped pooled object.
                        _enemyHp = _enemyHealths[_hit.collider.gameObject];
                        _enemyHp.TakeHealth(Damage, true);
                        GameObject damageText = PrefabPoolingSystem.Spawn(_effectDamage, _hit.point, 
                            Quaternion.LookRotation(Vector3.forward));
                        _damageTextEffect[damageText].SetText(Damage, Color.white);
                    }
                    _uiManager.SetVisibleEnemyHp(true);
                    // Each hit restarts the 3-second health bar display, and a kill hides the bar
                    // at once.
                    _currentEnemyHpTimer = _enemyHpTimer;
                    _uiManager.EnemyHpUpdate(_enemyHp.Health, _enemyHp.CurentHealth);
                    if (_enemyHp.CurentHealth <= 0)
                    {
                        _uiManager.SetVisibleEnemyHp(false);
                    }
                    PrefabPoolingSystem.Spawn(_bloodSplash, _hit.point,  Quaternion.LookRotation(_hit.normal));
                }
                else
                {
                    // Aiming off an enemy counts the health bar timer down and stops the FPS
                    // shooting animation.
                    _currentEnemyHpTimer -= Time.deltaTime;
                    if (_currentEnemyHpTimer <= 0)
                    {
                        _uiManager.SetVisibleEnemyHp(false);
                    }
                    if (_typePers == TypePers.FPS)
                    {
                        _animator.SetBool("IsShooting", false);
                    }
                    // The reticle shrinks back only after AIM_CHANGE_TIME has passed since the
                    // last size change.
                    if (_isBigAim && _aimTimer < 0)
                    {
                        _uiManager.AimSmal();
                        _isBigAim = false;
                        _aimTimer = AIM_CHANGE_TIME;
                    }
                }
            }
            else
            {
                _currentEnemyHpTimer -= Time.deltaTime;
                if (_currentEnemyHpTimer <= 0)
                {
                    _uiManager.SetVisibleEnemyHp(false);
                }
                if (_typePers == TypePers.FPS)
                {
                    if (_animator.GetBool("IsShooting"))
                    {
                        _animator.SetBool("IsShooting", false);
                    }
                }
            }
            // The aim timer advances only on frames past the cooldown.
            _aimTimer -= Time.deltaTime;
        }
        
        private void Shoot()
        {
            // Restarts the fire interval, which Update checks first.
            _shootTimer = ShootRate;
            if (_typePers == TypePers.TPS)
            {
                _animator.SetTrigger("Attack");
            }
            else
            {
                _animator.SetBool("IsShooting", true);
            }
            // The sound name is "Shoot_" plus the weapon name read in Start.
            SoundManager.Instance.PlaySound("Shoot_" + _nameWeapon, 1f);
            // The flare is parented to the shoot point so it moves with the weapon.
            PrefabPoolingSystem.Spawn(_muzzleFlare, _posShoot.position, _posShoot.rotation).transform.parent = _posShoot;
            // The cartridge effect starts at the shoot point but is parented to the cartridge
            // point.
            PrefabPoolingSystem.Spawn(_cartrigeEffect, _posShoot.position, _posShoot.rotation).transform.parent = _posCartrige;
            if (!_isBigAim && _aimTimer < 0)
            {
                _uiManager.AimBig();
                _isBigAim = true;
                _aimTimer = AIM_CHANGE_TIME;
            }
        }
        
        private void OnDrawGizmos()
        {
            Gizmos.color = Color.magenta;
            Gizmos.DrawRay(_ray);
            Gizmos.color = Color.green;
            // The sphere radius reuses the 0.3 constant.
            Gizmos.DrawSphere(_hitPosition, AIM_CHANGE_TIME);
        }
    }
}
