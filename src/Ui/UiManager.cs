/*
 * Drives the in-level HUD: gold, the wave timer and monster count popups, player and enemy HP
 * bars, the boss countdown, star conditions for headshots and health, crosshair scaling and hit
 * indicators. It also opens the settings and end-level windows, and opening either one sets
 * Time.timeScale to 0. Start must run before the other methods, since it caches the end-level
 * view, hides popups and windows, and fades the indicators.
 */
using Pool_Objects;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Ui
{
    public class UiManager : MonoBehaviour
    {
        [SerializeField] private TextMeshProUGUI _goldAmount;
        [SerializeField] private TextMeshProUGUI _timeToNextWaveText;
        [SerializeField] private TextMeshProUGUI _monstersAmount;
        [SerializeField] private GameObject _popupTimeToNext;
        [SerializeField] private GameObject _popupMonstersAmount;
        [SerializeField] private Button _settingsButton;
        [SerializeField] private GameObject _settingsWindow;
        [SerializeField] private GameObject _endLevelWindow;
        [SerializeField] private Image _hpSlider;
        [SerializeField] private TextMeshProUGUI _hpText;
        [SerializeField] private Image _enemyHpSlider;
        [SerializeField] private GameObject _bossTimer;
        [SerializeField] private TextMeshProUGUI _bossTimerText;
        private EndLevelWindowView _endLevelWindowView;
        [SerializeField] private Image _starForHeadshot;
        [SerializeField] private Image _starForHealth;
        [SerializeField] private TextMeshProUGUI _headshotText;
        [SerializeField] private TextMeshProUGUI _minHealthText;
        [SerializeField] private UnityEngine.U2D.SpriteAtlas _spriteAtlas;
        [SerializeField] private Image goldImage;
        [SerializeField] private GameObject goldEffect;
        [SerializeField] private Image aimImage;
        /// <summary>
        /// Indices 0 to 2 are hit-direction indicators chosen by the caller; index 3 is the
        /// low-health overlay.
        /// </summary>
        [SerializeField] private Image[] indicators;
        private readonly Color _fade = new Color(1, 1, 1, 0);
        private readonly Color _normal = new Color(1, 1, 1, 1);

        private int _idLean;
        private System.Action<int> _onAidKitClick;
        private int _aidKitCount;

        private void Start()
        {
            foreach (Image indicator in indicators) indicator.color = _fade;
            _popupMonstersAmount.SetActive(false);
            _endLevelWindowView = _endLevelWindow.GetComponent<EndLevelWindowView>();
            _settingsWindow.SetActive(false);
            _settingsButton.onClick.AddListener(OpenSettingWindow);
            SetVisibleEnemyHp(false);
            _bossTimer.SetActive(false);
        }

        public void AimBig()
        {
            LeanTween.scale(aimImage.rectTransform, new Vector3(1.5f, 1.5f, 1f), 0.2f);
        }

        public void AimSmal()
        {
            LeanTween.scale(aimImage.rectTransform, new Vector3(1f, 1f, 1f), 0.2f);
        }

        public void SetAttackIndicator(int direction)
        {
            // Cancelling first restarts the fade on repeated hits instead of stacking tweens on
            // one image; the indicator snaps to opaque and fades out over 0.5 s.
            LeanTween.cancel(indicators[direction].gameObject);
            indicators[direction].color = _normal;
            LeanTween.color(indicators[direction].rectTransform, _fade, 0.5f);
        }

        public void LowHpIndicatorStart()
        {
            indicators[3].gameObject.SetActive(true);
            // Fades the overlay in over one second; LowHpIndicatorOff hides it and resets it to
            // transparent, so the next start fades in again.
            LeanTween.color(indicators[3].rectTransform, _normal, 1f);
        }

        public void LowHpIndicatorOff()
        {
            indicators[3].gameObject.SetActive(false);
            indicators[3].color = _fade;
        }

        public SettingWindowView GetSettingWindow()
        {
            return _settingsWindow.GetComponent<SettingWindowView>();
        }

        private void OpenSettingWindow()
        {
            SoundManager.Instance.PlaySound("Button");
            _settingsWindow.SetActive(true);
            SetTimePause();
        }

        public void HpSliderUpdate(float value)
        {
            _hpSlider.fillAmount = value;
            // A value of 0.25 fills a quarter of the bar and shows 25%.
            _hpText.text = (value * 100).ToString("0") + "%";
        }

        public void ShowEndLevelWindow(bool win, int goldInLevel = 0)
        {
            _endLevelWindow.SetActive(true);
            _endLevelWindowView.ShowWindow(win, goldInLevel);
            SetTimePause();
        }

        private void SetTimePause()
        {
            // A time scale of 0 freezes scaled time; nothing in this class sets it back.
            Time.timeScale = 0;
        }

        public void EnemyHpUpdate(float health, float currentHp)
        {
            // 30 of 120 fills the bar to 0.25.
            _enemyHpSlider.fillAmount = currentHp / health;
        }

        public void SetVisibleEnemyHp(bool value)
        {
            // Toggles the slider's parent, so the whole enemy bar container appears or disappears.
            _enemyHpSlider.transform.parent.gameObject.SetActive(value);
        }

        public void StartBossTimer(float time)
        {
            _bossTimer.SetActive(true);
            _bossTimerText.text = time.ToString("0");
            StartCoroutine(BossTimer(time));
        }

        private System.Collections.IEnumerator BossTimer(float time)
        {
            // Counts down in one-second WaitForSeconds steps, which use scaled time and so stop
            // while Time.timeScale is 0. A start of 10 shows 10, then 9 down to 0, and then hides
            // the timer.
            var delay = time;
            while (delay > 0)
            {
                yield return new WaitForSeconds(1);
                delay--;
                _bossTimerText.text = delay.ToString("0");
            }

            _bossTimer.SetActive(false);
        }

        public void UpdateGoldText(int count)
        {
            _goldAmount.text = count.ToString();
        }

        public void UpdateWaveTimer(float time, string textInfo)
        {
            // time is appended after the prefix with default float formatting.
            _timeToNextWaveText.text = textInfo + time;
        }

        public void UpdateMonsterCountText(int amount)
        {
            _monstersAmount.text = amount.ToString();
        }

        public void SetVisibleWaveTimer(bool value)
        {
            _popupTimeToNext.SetActive(value);
            // This method always shows exactly one of the two popups, either the wave timer or the
            // monster count.
            _popupMonstersAmount.SetActive(!value);
        }

        public void StartGoldEffect()
        {
            goldEffect.SetActive(true);
            // Grows the gold icon to 1.5 times its size over 0.25 s, shrinks it back over another
            // 0.25 s, and only then hides the gold effect.
            LeanTween.scale(goldImage.rectTransform, Vector3.one * 1.5f, 0.25f).setOnComplete(delegate
            {
                LeanTween.scale(goldImage.rectTransform, Vector3.one, 0.25f)
                    .setOnComplete(delegate { goldEffect.SetActive(false); });
            });
        }

        public void UpdateHeadshotInfo(int currentHeadshot, int neededHeadshot)
        {
            // Shows, for example, 3/5; the star stays off while current is below needed and turns
            // on once it is reached or passed.
            _headshotText.text = new System.Text.StringBuilder().Append(currentHeadshot).Append("/")
                .Append(neededHeadshot).ToString();

            if (currentHeadshot < neededHeadshot)
            {
                _starForHeadshot.sprite = _spriteAtlas.GetSprite("StarOff");
                return;
            }

            _starForHeadshot.sprite = _spriteAtlas.GetSprite("StarOn");
        }

        public void UpdateHealthInfo(int minPercentHealth, bool isStarOn = true)
        {
            // Shows, for example, "> 50%"; isStarOn picks the on or off star sprite.
            _minHealthText.text = "> " + minPercentHealth + "%";
            if (!isStarOn)
            {
                _starForHealth.sprite = _spriteAtlas.GetSprite("StarOff");
                return;
            }

            _starForHealth.sprite = _spriteAtlas.GetSprite("StarOn");
        }
    }
}
