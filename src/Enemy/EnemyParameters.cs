/*
 * Copies the stats of the database entry for _typeEnemy into settable properties in Awake, where
 * EnemyAttack and EnemyHealth read them. On each spawn it makes the Rigidbody kinematic when
 * Global.IsFpsCamera is the string "True".
 */
using UnityEngine;

namespace Enemy
{
    public class EnemyParameters : MonoBehaviour, IPoolableComponent
    {
        [SerializeField] private EnemyDatabase _enemyDatabase;
        [SerializeField] private TypeEnemy _typeEnemy;

        public float Health { get; set; }
        public int Damage { get; set; }
        public float RadiusDetectPlayer { get; set; }
        public float ChanceDropItem { get; set; }
        public int GoldMin { get; set; }
        public int GoldMax { get; set; }
        public float GoldDelay { get; set; }
        public float Speed { get; set; }
        public Rigidbody Rigidbody { get; set; }
        public bool IsFlying { get; set; }

        private void Awake()
        {
            // A type missing from the database gives null here, and the next line then throws
            // NullReferenceException; a type listed twice throws inside Get.
            var enemy = _enemyDatabase.Get(_typeEnemy);

            Health = enemy.Health;
            Damage = enemy.Damage;
            RadiusDetectPlayer = enemy.RadiusView;
            ChanceDropItem = enemy.ChanceDropItem;
            GoldMin = enemy.GoldMin;
            GoldMax = enemy.GoldMax;
            GoldDelay = enemy.GoldDelay;
            Speed = enemy.Speed;
            Rigidbody = GetComponent<Rigidbody>();
        }

        public void Spawned()
        {
            Rigidbody.isKinematic = Global.IsFpsCamera == "True";
        }

        public void Despawned()
        {
        }
    }
}
