/*
 * Checks that each of the five databases, made through ScriptableObject.CreateInstance, throws
 * ArgumentException when an entry is added whose Id it already holds. It also checks that, after
 * the refused Add, the database still holds just the first entry. The same steps repeat once per
 * database type.
 */
using System;
using Enemy;
using Player;
using UnityEngine;
using Weapon_Player;
using Xunit;

public class DatabaseTests
{
    [Fact]
    public void EachDatabaseRefusesARepeatedId()
    {
        var levels = ScriptableObject.CreateInstance<LevelsDatabase>();
        levels.Add(new Level {Id = "a", NameLevel = "Level1"});
        // The repeat has a different NameLevel, so the test expects the check to go by Id alone.
        Assert.Throws<ArgumentException>(() => levels.Add(new Level {Id = "a", NameLevel = "Level2"}));
        // Assert.Single shows the refused Add left nothing behind, not even a half-added entry.
        Assert.Single(levels.GetAll());

        var waves = ScriptableObject.CreateInstance<WaveDatabase>();
        waves.Add(new Wave {Id = "a"});
        Assert.Throws<ArgumentException>(() => waves.Add(new Wave {Id = "a"}));
        Assert.Single(waves.GetAll());

        var weapons = ScriptableObject.CreateInstance<WeaponDatebase>();
        weapons.Add(new Weapon {Id = "a"});
        Assert.Throws<ArgumentException>(() => weapons.Add(new Weapon {Id = "a"}));
        Assert.Single(weapons.GetAll());

        var players = ScriptableObject.CreateInstance<PlayerDatabase>();
        players.Add(new Player.Player {Id = "a"});
        Assert.Throws<ArgumentException>(() => players.Add(new Player.Player {Id = "a"}));
        Assert.Single(players.GetAll());

        var enemies = ScriptableObject.CreateInstance<EnemyDatabase>();
        enemies.Add(new Enemy.Enemy {Id = "a"});
        Assert.Throws<ArgumentException>(() => enemies.Add(new Enemy.Enemy {Id = "a"}));
        Assert.Single(enemies.GetAll());
    }
}
