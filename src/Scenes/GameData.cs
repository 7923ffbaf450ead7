/*
 * Loads five JSON lists from the Data folder beside the program into database assets the first
 * time GameData is touched. Load reads the file, deserializes a list of entries and feeds each one
 * to a fresh database through the given add delegate. The static fields initialize in the order
 * written, so the levels load first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;
using Enemy;
using Player;
using UnityEngine;
using Weapon_Player;

namespace Scenes
{
    /// <summary>
    /// The five database assets, filled once from Data/*.json through their own Add methods.
    /// </summary>
    public static class GameData
    {
        public static readonly LevelsDatabase Levels = Load<LevelsDatabase, Level>("levels.json", (db, x) => db.Add(x));
        public static readonly WaveDatabase Waves = Load<WaveDatabase, Wave>("waves.json", (db, x) => db.Add(x));
        public static readonly WeaponDatebase Weapons = Load<WeaponDatebase, Weapon>("weapons.json", (db, x) => db.Add(x));
        public static readonly PlayerDatabase Players = Load<PlayerDatabase, Player.Player>("player.json", (db, x) => db.Add(x));
        public static readonly EnemyDatabase Enemies = Load<EnemyDatabase, Enemy.Enemy>("enemies.json", (db, x) => db.Add(x));

        private static TDatabase Load<TDatabase, TEntry>(string file, Action<TDatabase, TEntry> add)
            where TDatabase : ScriptableObject, new()
        {
            // Public fields as well as properties are filled, and enum values are read by name
            // rather than by number.
            var options = new JsonSerializerOptions {IncludeFields = true, Converters = {new JsonStringEnumConverter()}};
            // A missing file throws inside the static initializer, so the first use of GameData
            // fails with a type-initialization error.
            var json = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Data", file));
            var database = ScriptableObject.CreateInstance<TDatabase>();
            foreach (var entry in JsonSerializer.Deserialize<List<TEntry>>(json, options)) add(database, entry);
            return database;
        }
    }
}
