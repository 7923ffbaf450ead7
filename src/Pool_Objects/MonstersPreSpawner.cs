/*
 * Prespawns pooled monsters for a level. Each wave id in the level is resolved through
 * WaveDatabase, and the enemy type of every wave entry is matched to a prefab in _monsters and
 * prespawned EnemyAmount times.
 */
using System.Linq;
using Enemy;
using UnityEngine;

namespace Pool_Objects
{
    public class MonstersPreSpawner : MonoBehaviour
    {
        [SerializeField] private WaveDatabase _waveDatabase;
        [SerializeField] private Monsters[] _monsters;

        public void Prespown(Level level)
        {
            for (var i = 0; i < level.Waves.Count; i++)
            {
                var wave = _waveDatabase.Get(level.Waves[i]).ContentWaves;
                for (var j = 0; j < wave.Count; j++)
                {
                    var monster =
                        _monsters.FirstOrDefault(m => m.EnemyName == wave[j].PrefabEnemy);
                    // Entries whose enemy type has no configured prefab are skipped.
                    if (monster != null)
                        PrefabPoolingSystem.Prespawn(monster.MonsterPrefab, wave[j].EnemyAmount);
                }
            }
        }
    }

    [System.Serializable]
    public class Monsters
    {
        public Enemy.TypeEnemy EnemyName;

        public GameObject MonsterPrefab;
    }
}
