/*
 * A serializable pair naming an enemy type and how many of it.
 */
using System;
using UnityEngine;

[System.Serializable]
public class TypeAndCountEnemy
{
    public Enemy.TypeEnemy PrefabEnemy;
    public int EnemyAmount;
}
