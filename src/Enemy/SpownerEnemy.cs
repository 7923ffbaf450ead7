/*
 * Spawns enemy waves from named spawn points. StartSpown loads a wave into two parallel lists of
 * remaining counts and prefab indices, then opens one portal per point. Every _spownInterval
 * seconds, Update picks a random entry and starts a coroutine that spawns up to one enemy per
 * point with short pauses. The countdown pauses until that coroutine finishes. Once every entry is
 * used up, spawning stops and the portals close; a second StartSpown overload places a single
 * boss.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Standard_Assets.Characters.ThirdPersonCharacter.Scripts;
using UnityEngine;

namespace Enemy
{
    public class SpownerEnemy : MonoBehaviour
    {
        [SerializeField] private WaveDatabase _waveDatabase;
        [SerializeField] private GameObject[] _enemyPrefabs;
        [SerializeField] private Transform[] _spownPoints;
        [SerializeField] private GameObject _portalEffec;

        private List<PortalView> _portalViews; 
        
        /// <summary>
        /// Indexed together with _typesEnemys: entry i holds how many enemies of prefab
        /// _typesEnemys[i] are still to spawn.
        /// </summary>
        private readonly List<int> _amountEnemy = new List<int>();
        private readonly List<int> _typesEnemys = new List<int>();
        private List<Transform> _currentSpownPoints = new List<Transform>();
        
        private bool _isCanSpown;
        private float _spownInterval;
        private float _currentSpownInterval;
        private int _spownAmountAtTime;
        private List<WaveContent> _waveContent;
        private Transform _playerTarget;
        private int _spownPointsCount;
        private Level _currentLevel;
        private Coroutine _startSpown;

        private float _minScale;
        private float _maxScale;

        public Level CurrentLevel {
            get => _currentLevel;
            set => _currentLevel = value;
        }

        /// <summary>
        /// CurrentLevel must be set before Start, because the first wave's spawn points are read
        /// here.
        /// </summary>
        private void Start()
        {
            _playerTarget = GameObject.FindGameObjectWithTag("Player").transform;
            _portalViews = new List<PortalView>(); 
            
            string nameWave = _currentLevel.Waves[0];
            var wave = _waveDatabase.Get(nameWave);
            SetCurrentSpownPoint(wave);
        }

        /// <summary>
        /// Strips spaces and splits on commas, then matches each name to a spawn point Transform;
        /// e.g. "A, B" gives points A and B. A name with no match adds null.
        /// </summary>
        private void SetCurrentSpownPoint(Wave wave)
        {
            string[] namePoints = wave.NameSpownPointMonsters
                .Replace(" ", "")
                .Split(',');

            _currentSpownPoints.Clear();

            for (int i = 0; i < namePoints.Length; i++)
            {
                var point = _spownPoints.FirstOrDefault(p => p.name == namePoints[i]);
                _currentSpownPoints.Add(point);
            }

            _spownPointsCount = _currentSpownPoints.Count;
        }

        private void Update()
        {
            if (_isCanSpown)
            {
                _currentSpownInterval -= Time.deltaTime;
                if (_currentSpownInterval <= 0)
                {
                    if (_amountEnemy.Count > 0)
                    {
                        int ind = Random.Range(0, _amountEnemy.Count);

                        if (_amountEnemy[ind] > 0)
                        {
                            // Spawns a full batch of one enemy per point while more remain, and
                            // otherwise the rest as a last batch; e.g. 5 left with 2 points spawns
                            // 2, 2 and then 1, while 2 left with 2 points is already the last
                            // batch.
                            if (_amountEnemy[ind] - _spownPointsCount > 0)
                            {
                                _startSpown = StartCoroutine(DelaySpown(ind, _spownPointsCount));
                                _amountEnemy[ind] -= _spownPointsCount;
                            }
                            else
                            {
                                _startSpown = StartCoroutine(DelaySpown(ind, _amountEnemy[ind], true));
                            }
                        }
                    }
                    else
                    {
                        // Every entry is used up, so spawning stops and every opened portal is
                        // closed.
                        _isCanSpown = false;
                        
                        for (int i = 0; i < _portalViews.Count; i++)
                        {
                            _portalViews[i].DesablePortal();
                        }
                    }

                    _currentSpownInterval = _spownInterval;
                }
            }
        }

        /// <summary>
        /// Clears _isCanSpown so Update neither counts down nor starts another batch while this
        /// runs. Spawn point indices go from amount-1 down to 0, which stays in range because
        /// amount never exceeds the point count.
        /// </summary>
        private IEnumerator DelaySpown(int ind, int amount, bool lastSpown = false)
        {
            _isCanSpown = false;

            for (int count = amount; count > 0; count--)
            {
                SpownEnemy(ind, count - 1);
                yield return new WaitForSeconds(Random.Range(.5f, 1f));
            }

            // The last batch removes the entry from both lists at the same index, which keeps them
            // aligned.
            if (lastSpown)
            {
                _amountEnemy[ind] = 0;
                _amountEnemy.RemoveAt(ind);
                _typesEnemys.RemoveAt(ind);
            }

            _isCanSpown = true;
            StopCoroutine(_startSpown);
        }

        /// <summary>
        /// Spawns prefab _typesEnemys[ind] at the given point and applies the wave's random scale;
        /// for ground enemies it also connects the AI agent with the enemy's speed.
        /// </summary>
        private void SpownEnemy(int ind, int numSpownPoint)
        {
            GameObject newEnemy = PrefabPoolingSystem.Spawn(_enemyPrefabs[_typesEnemys[ind]],
                _currentSpownPoints[numSpownPoint].position, Quaternion.identity);

            var health = newEnemy.GetComponent<EnemyHealth>();
            health.SetScale(_minScale, _maxScale);


            AICharacterControl aiCharacterControl = newEnemy.GetComponent<AICharacterControl>();
            if (aiCharacterControl)
                aiCharacterControl.ConnectAgent(_currentSpownPoints[numSpownPoint], _playerTarget, health.Speed);
        }

        public void StartSpown(Wave wave, float spownInterval)
        {
            SetCurrentSpownPoint(wave);

            _minScale = wave.MinScale;
            _maxScale = wave.MaxScale;

            _amountEnemy.Clear();
            _typesEnemys.Clear();
            _spownInterval = spownInterval;
            _waveContent = wave.ContentWaves;

            for (int i = 0; i < _waveContent.Count; i++)
            {
                int amount = _waveContent[i].EnemyAmount;
                int type = (int) _waveContent[i].PrefabEnemy;
                // An entry with nothing to spawn would never be used up.
                if (amount <= 0)
                    continue;

                _amountEnemy.Add(amount);
                _typesEnemys.Add(type);
            }

            _isCanSpown = true;

            for (int i = 0; i < _spownPointsCount; i++)
            {
                var newPortal = PrefabPoolingSystem.Spawn(_portalEffec,
                    _currentSpownPoints[i].position + Vector3.up * 1.5f, Quaternion.identity).GetComponent<PortalView>();
                
                _portalViews.Add(newPortal);
            }
        }

        /// <summary>
        /// Places one boss of prefab index bossType at a random current spawn point, scaled by the
        /// wave's range; integer Random.Range excludes its upper bound, so the index stays below
        /// the point count.
        /// </summary>
        public void StartSpown(int bossType, Wave wave)
        {
            int ind = Random.Range(0, _spownPointsCount);

            GameObject boss = PrefabPoolingSystem.Spawn(_enemyPrefabs[bossType], _currentSpownPoints[ind].position,
                Quaternion.identity);

            var health = boss.GetComponent<EnemyHealth>();
            health.SetScale(wave.MinScale, wave.MaxScale);

            var aiCharacterControl = boss.GetComponent<AICharacterControl>();
            if (aiCharacterControl)
                aiCharacterControl.ConnectAgent(_currentSpownPoints[ind], _playerTarget, health.Speed);
        }
    }
}
