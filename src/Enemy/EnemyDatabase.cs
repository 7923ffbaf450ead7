/*
 * Stores enemy definitions as an asset and looks them up by type or by Id; Add refuses an Id that
 * is already stored by throwing ArgumentException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Enemy
{
    [CreateAssetMenu(menuName = "MustDie/EnemyDatabase", fileName = "EnemyDatabase")]
    public class EnemyDatabase : ScriptableObject
    {
        [SerializeField] private List<Enemy>_enemies = new List<Enemy>();
        public string Spreadsheet = "";

        public List<Enemy> GetAll()
        {
            return _enemies;
        }
        
        /// <summary>
        /// SingleOrDefault returns null when no entry matches and throws InvalidOperationException
        /// when more than one does.
        /// </summary>
        public Enemy Get(TypeEnemy type)
        {
            return _enemies.SingleOrDefault(x => x.TypeEnemy == type);
        }

        public Enemy FindById(string uid)
        {
            return _enemies.SingleOrDefault(x => x.Id == uid);
        }

        public void Add(Enemy key)
        {
            if (FindById(key.Id) == null)
            {
                _enemies.Add(key);
                return;
            }

            throw new ArgumentException("Enemy with Id \"" + key.Id + "\" is exists");
        }
    }
}
