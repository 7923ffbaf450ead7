/*
 * Tracks the player's health, starting from the first PlayerDatabase record, and applies damage
 * and healing. Every change goes to UiManager: the HP bar, the level's health star, a warning at
 * or below 20%, hit-direction indicators and the defeat window. MinHealth keeps the lowest health
 * reached, and GameManager is flagged when health drops under the level's star threshold. Start
 * must run before TakeHealth or GiveHealth, because it fills the thresholds and references they
 * use.
 */
using System.Collections;
using DefaultNamespace;
using Ui;
using UnityEngine;
using UnityStandardAssets.Characters.FirstPerson;

namespace Player
{
    public class PlayerHealth : MonoBehaviour
    {
        [SerializeField] private PlayerDatabase _playerDatabase;

        [SerializeField] private GameObject _aidKitEffect;

        public int Health { set;  get; }
        private int _curentHealth;
        private int _minHealth;
        private UiManager _uiManager;

        private int _healthPercent;
        private float _healthThreshold;
        private float _criticalLevel;

        private bool _isDead;

        private ShootPlayer _shootPlayer;

        public int MinHealth
        {
            set => _minHealth = value;
            get => _minHealth;
        }

        private void Start()
        {
            _shootPlayer = GetComponent<ShootPlayer>();
            _aidKitEffect.SetActive(false);
            _uiManager = FindObjectOfType<UiManager>();
            Health = _playerDatabase.Get().Health;
            _curentHealth = Health;
            // MinHealth starts at full health and is only lowered by TakeHealth, so it holds the
            // lowest value reached.
            MinHealth = Health;

            _healthPercent = GameManager.Instance.Level.MinHealthForStar;
            // Both thresholds are percentages of maximum health: with Health 200 and
            // MinHealthForStar 50, _healthThreshold is 100 and _criticalLevel is 40.
            _healthThreshold = (Health / 100f) * _healthPercent;
            _criticalLevel = (Health / 100f) * 20;
            _uiManager.UpdateHealthInfo(_healthPercent, true);
        }

        public void TakeHealth(int value, Transform enemyTransform)
        {
            var pitchRandom = Random.Range(0.75f , 1.1f);
            SoundManager.Instance.PlaySound("GettingHit",pitchRandom);
            _curentHealth -= value;
            if (_curentHealth < 0)
            {
                _curentHealth = 0;
            }

            // Sends a fraction of maximum health, so 150 of 200 sends 0.75.
            _uiManager.HpSliderUpdate((float)_curentHealth / Health);

            if (_curentHealth < MinHealth)
            {
                MinHealth = _curentHealth;
            }

            // Once health falls under the threshold, the flag and the star-off view stay set;
            // nothing in this class turns them back on.
            if (_curentHealth < (int)_healthThreshold)
            {
                GameManager.Instance.HealthLessThanNeeded= true;
                _uiManager.UpdateHealthInfo(_healthPercent, false);
            }

            if (_curentHealth <= (int)_criticalLevel)
            {
                _uiManager.LowHpIndicatorStart();
            }

            var angle = Vector3.Angle(transform.right, enemyTransform.forward);

            // Hit indicators show only when the two forward vectors are within 120 degrees of each
            // other. The angle to the player's right picks index 2 for 140–175, 0 for 75–140 and 1
            // for 15–75, and angles outside 15–175 show none.
            if (Vector3.Angle(transform.forward, enemyTransform.forward) <= 120f)
            {
                if (angle <= 175f && angle >= 140f)
                    _uiManager.SetAttackIndicator(2);

                if (angle < 140f && angle >= 75f)
                    _uiManager.SetAttackIndicator(0);

                if (angle < 75f && angle >= 15f)
                    _uiManager.SetAttackIndicator(1);
            }

            // _isDead lets the defeat sequence run only once, even if damage keeps arriving at
            // zero health.
            if (_curentHealth <= 0 && !_isDead)
            {
                _shootPlayer.IsDead = true;
                _uiManager.ShowEndLevelWindow(false);
                _isDead = true;
            }
        }

        public void GiveHealth(int value)
        {
            _curentHealth += value;
            if (_curentHealth > Health)
            {
                _curentHealth = Health;
            }

            _uiManager.HpSliderUpdate((float)_curentHealth / Health);

            AidKitActivate();

            if (_curentHealth > (int)_criticalLevel)
            {
                _uiManager.LowHpIndicatorOff();
            }
        }

        public void AidKitActivate()
        {
            StartCoroutine(OnAidKitEffect());
        }
        
        private IEnumerator OnAidKitEffect()
        {
            _aidKitEffect.SetActive(true);
            yield return new WaitForSeconds(3);
            _aidKitEffect.SetActive(false);
        }
    }
}
