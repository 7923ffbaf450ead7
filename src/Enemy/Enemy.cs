/*
 * Serializable record of one enemy type's stats: identity, health, damage, view radius, drop
 * chance, gold range and delay, and speed.
 */
using System;
using UnityEngine;

namespace Enemy
{
    [Serializable]
    public class Enemy
    {
        public string Name;
        public string Id;
        public TypeEnemy TypeEnemy;
        public float Health;
        public int Damage;
        public float RadiusView;
        public float ChanceDropItem;
        public int GoldMin;
        public int GoldMax;
        public float GoldDelay;
        public float Speed;
    }
}
