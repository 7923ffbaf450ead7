/*
 * Runs one level. Awake reads the current level from a database and wires the player rig, spawner,
 * activation triggers, evacuation and UI to it; after that it drives the waves. An activation
 * trigger or a cleared wave starts a countdown coroutine that ticks once a second. At zero the
 * countdown spawns the next wave, and each reported kill counts toward that wave's total. Clearing
 * the last wave opens an evacuation point and starts a 20-second end-level countdown. Gold earned
 * in the level and headshot progress are kept here and pushed to the UI.
 */
using System.Collections;
using Enemy;
using Player;
using Pool_Objects;
using Standard_Assets.Cameras.Scripts;
using Ui;
using UnityEngine;
using UnityStandardAssets.Characters.FirstPerson;

namespace DefaultNamespace
{
    public class GameManager : SingletonAsComponent<GameManager>
    {
        [SerializeField] private LevelsDatabase _levelsDatabase;
        [SerializeField] private WaveDatabase _waveDatabase;
        /// <summary>
        /// Number of kills the current wave needs, including a boss that StartEnemyWave adds;
        /// _currentAmountKills counts toward it.
        /// </summary>
        private int _amountEnemy;
        private int _currentAmountKills;
        private float _timeToNextWave;
        private float _currentTimer;
        private SpownerEnemy _spownerEnemy;
        private Coroutine _waveTimerCoroutine;
        private  GameObject _tpsCameraGo, _tpsPersGo, _fpsPersGo;
        private FreeLookCam _tpsCamController;
        private FirstPersonController _fpsCamController;
        private UiManager _uiManager;
        private Level _level;
        /// <summary>
        /// One-based index into _level.Waves; it can go past Waves.Count, which KillingEnemy treats
        /// as all waves done.
        /// </summary>
        private int _currentWave = 1;
        private MonstersPreSpawner _monstersPreSpawner;
        private const string _nextWave = "Next wave: ";
        private const string _endLevel = "End level: ";
        private SettingWindowView _settingWindowView;
        private int _headshotCurrent;
        private int _headshotNeed;
        private ActivationManager _activationManager;
        private SpownPlayerManager _spownPlayerManager;
        private EvacuationManager _evacuationManager;
        private int _goldAmountInLevel;
        public int AidKitAmount { get; set; }

        public static GameManager Instance
        {
            // Casts the instance stored by the singleton base class.
            get => (GameManager)_instance;
            set => _instance = value;
        }

        public Level Level
        {
            get => _level;
            private set => _level = value;
        }

        public bool HealthLessThanNeeded { get; set; }

        /// <summary>
        /// True while the player has made fewer headshots than the level requires.
        /// </summary>
        public bool HeadshotLessThanNeeded => _headshotCurrent < _headshotNeed;
        
        public int HeadshotsCurrent
        {
            get => _headshotCurrent;
            set
            {
                _headshotCurrent = value;
                // The setter also refreshes the UI, so each increment from shooting shows at once.
                _uiManager.UpdateHeadshotInfo(_headshotCurrent, _headshotNeed);
            }
        }

        public int HeadshotNeed
        {
            get => _headshotNeed;
            set => _headshotNeed = value;
        }

        private void Awake()
        {
            var players = FindObjectsOfType<PlayerObjectTag>();
            for (int i = 0; i < players.Length; i++)
            {
                if (players[i].PlayerTag == PlayerTag.TPSCamera)
                {
                    _tpsCameraGo = players[i].gameObject;
                }
                if (players[i].PlayerTag == PlayerTag.PlayerPrefab)
                {
                    _tpsPersGo = players[i].gameObject;
                }
                if (players[i].PlayerTag == PlayerTag.FPSPlayer)
                {
                    _fpsPersGo = players[i].gameObject;
                }
            }
            _uiManager = FindObjectOfType<UiManager>();
            _spownerEnemy = FindObjectOfType<SpownerEnemy>();
            _monstersPreSpawner = GetComponent<MonstersPreSpawner>();
            _activationManager = FindObjectOfType<ActivationManager>();
            _spownPlayerManager = FindObjectOfType<SpownPlayerManager>();
            _evacuationManager = FindObjectOfType<EvacuationManager>();
            
            _settingWindowView = _uiManager.GetSettingWindow();
            SetCameraLook();
            // The level key is "Level" plus the global level number, so level 3 reads "Level3".
            _level = _levelsDatabase.Get("Level" + Global.CurrentLevel);
            // Level must reach the activation manager before OnActivTrigger is set, because that
            // setter builds the trigger list from the level's point names right away.
            _activationManager.Level = _level;
            _spownPlayerManager.CurrentLevel = _level;
            // The enemy spawner is optional here, and wave spawning checks for it again.
            if (_spownerEnemy)
            {
                _spownerEnemy.CurrentLevel = _level;
            }
            _activationManager.OnActivTrigger = StartWaveTimer;
            _uiManager.SetVisibleWaveTimer(false);
        }

        private void Start()
        {
            // The settings window gets these callbacks, so changing the view or the sensitivity
            // reapplies them while playing.
            _settingWindowView.SetActionSettings(SetCameraLook, SetCameraSens);
            SetCameraSens();
            _monstersPreSpawner.Prespown(_level);
            _timeToNextWave = _level.IntervalWaves;
            _headshotNeed = _level.HeadshotCount;
            _uiManager.UpdateHeadshotInfo(_headshotCurrent, _headshotNeed);
            UpdateRewardText(_goldAmountInLevel);
            if (!SoundManager.Instance.IsMusicPlaying())
            {
                SoundManager.Instance.PlayMusic("BattleMusic2", 0.8f);
            }
        }
        
        /// <summary>
        /// Always enables the first-person rig and disables the third-person camera and character,
        /// whatever Global.IsFpsCamera holds; it also caches both controllers for SetCameraSens.
        /// </summary>
        private void SetCameraLook()
        {
            _fpsPersGo.SetActive(true);
            _fpsCamController = _fpsPersGo.GetComponent<FirstPersonController>();
            _tpsCamController = _tpsCameraGo.GetComponent<FreeLookCam>();
            _tpsCameraGo.SetActive(false);
            _tpsPersGo.SetActive(false);
            SetCameraSens();
        }
        
        private void SetCameraSens()
        {
            // The flag is a string compared with "True". Vertical sensitivity is half the
            // horizontal, so a setting of 4 gives X 4 and Y 2. Otherwise only the third-person
            // turn speed changes.
            if (Global.IsFpsCamera == "True")
            {
                _fpsCamController.MMouseLook.XSensitivity = Global.CameraSens;
                _fpsCamController.MMouseLook.YSensitivity = Global.CameraSens / 2;
            }
            else
            {
                _tpsCamController.MTurnSpeed = Global.CameraSens;
            }
        }
        
        /// <summary>
        /// Decrements before the first display, so a time of 10 shows 9 at once and reaches 0 after
        /// nine one-second waits. The label also picks the action at zero: the next-wave label
        /// spawns a wave and any other label opens the end-level window. It stops through the
        /// stored handle, so _waveTimerCoroutine must hold this run's handle.
        /// </summary>
        private IEnumerator WaveTimer(float time, string textInfo)
        {
            _uiManager.SetVisibleWaveTimer(true);
            _currentTimer = time;
            while (true)
            {
                _currentTimer --;
                _uiManager.UpdateWaveTimer(_currentTimer, textInfo);
                if (_currentTimer <= 0)
                {
                    if (textInfo == _nextWave)
                    {
                        StartEnemyWave();
                    }
                    else
                    {
                        OpenEndLevel();
                    }
                    StopCoroutine(_waveTimerCoroutine);
                }
                yield return new WaitForSeconds(1);
            }
        }
        
        private void StartEnemyWave()
        {
            _uiManager.SetVisibleWaveTimer(false);
            // Reset before summing, so the count covers only the wave being started.
            _amountEnemy = 0;
            // The counter is one-based, so wave 1 is Waves[0].
            if (_currentWave <= _level.Waves.Count)
            {
                var waveName = _level.Waves[_currentWave - 1];
                var wave = _waveDatabase.Get(waveName);
                for (int i = 0; i < wave.ContentWaves.Count; i++)
                {
                    _amountEnemy += wave.ContentWaves[i].EnemyAmount;
                }
                if (_spownerEnemy)
                {
                    _spownerEnemy.StartSpown(wave, wave.IntervalEnemy);
                }
                _uiManager.UpdateMonsterCountText(_amountEnemy);
            }
            // Looks ahead: if the next wave is the last one and its first entry has exactly one
            // enemy, that enemy is a boss launched after BossDelay. With 3 waves and _currentWave
            // 2, wave 3 qualifies. _amountEnemy becomes wave 2's total plus 1, and _currentWave
            // becomes 3, so clearing those kills moves past the last wave to evacuation.
            var waveCount = _currentWave + 1;
            if (waveCount == _level.Waves.Count)
            {
                var waveName = _level.Waves[waveCount - 1];
                var wave = _waveDatabase.Get(waveName);
                var waveContent = wave.ContentWaves;
                if (waveContent[0].EnemyAmount == 1)
                {
                    int type = (int)waveContent[0].PrefabEnemy;
                    var delay = _level.BossDelay;
                    StartCoroutine(StartBoss(type, delay, wave));
                    _uiManager.StartBossTimer(delay);
                    _amountEnemy += 1;
                    _currentWave++;
                }
            }
        }
        
        /// <summary>
        /// Waits the level's boss delay, then spawns the single enemy of the given type from the
        /// wave.
        /// </summary>
        private IEnumerator StartBoss(int type, float delay, Wave wave)
        {
            
            yield return new WaitForSeconds(delay);
            _spownerEnemy.StartSpown(type, wave);
        }
        
        private void StartWaveTimer()
        {
            // Kills are reset here so the coming wave counts from zero.
            _waveTimerCoroutine = StartCoroutine(WaveTimer(_timeToNextWave, _nextWave));
            _currentAmountKills = 0;
        }

        /// <summary>
        /// Adds to both the per-level total shown in the end window and the global gold.
        /// </summary>
        public void GiveReward(int value)
        {
            _goldAmountInLevel += value;
            Global.GoldAmount += value;
            UpdateRewardText(_goldAmountInLevel);
            _uiManager.StartGoldEffect();
        }

        /// <summary>
        /// Only records a kill; no gold is added here.
        /// </summary>
        public void GiveRewardForEnemy()
        {
            KillingEnemy();
        }

        private void KillingEnemy() 
        {
            _currentAmountKills++;
            // Shows the enemies left: 12 needed and 5 killed shows 7.
            _uiManager.UpdateMonsterCountText(_amountEnemy - _currentAmountKills);
            if (_currentAmountKills >= _amountEnemy)
            {
                _currentWave++;
                if (_currentWave <= _level.Waves.Count)
                {
                    // With more than one activation point, the next wave waits until the player
                    // reaches the next trigger, whose callback starts the wave timer. With one
                    // point or none, the timer starts at once.
                    if (_activationManager.GetTriggersCount() > 1)
                    {
                        _activationManager.ActiveNextTrigger();
                        _currentAmountKills = 0;
                    }
                    else
                    {
                        StartWaveTimer();
                    }
                }
                else
                {
                    // Both the evacuation point's callback and the 20-second timer lead to
                    // OpenEndLevel.
                    _evacuationManager.ActiveEvacuationPoint(OpenEndLevel, _level);
                    StartEndLevelTimer();
                }
            }
        }
        
        private void StartEndLevelTimer()
        {
            _waveTimerCoroutine = StartCoroutine(WaveTimer(20, _endLevel));
        }
        
        private void OpenEndLevel()
        {
            _uiManager.ShowEndLevelWindow(true, _goldAmountInLevel);
            UpdateRewardText(_goldAmountInLevel);
        }

        /// <summary>
        /// Only global gold drops, and it is clamped at zero, so 30 minus 50 ends at 0. The level
        /// total is untouched.
        /// </summary>
        public void TakeReward(int value)
        {
            Global.GoldAmount -= value;
            if (Global.GoldAmount < 0)
            {
                Global.GoldAmount = 0;
            }
        }

        private void UpdateRewardText(int count)
        {
            _uiManager.UpdateGoldText(count);
        }
    }
}
