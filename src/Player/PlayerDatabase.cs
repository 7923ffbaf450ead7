/*
 * Holds a list of serialized player stat records in a ScriptableObject asset. Get returns the
 * first record, FindById looks one up by Id, and Add appends a record only when its Id is not
 * already present.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;

namespace Player
{
    [System.Serializable]
    public class Player
    {
        public string Name;
        public string Id;
        public int Health;
        public int HpCount;
        public int HpPrice;
        public int PowerCount;
        public float PowerTime;
        public int PowerPrice;
    }

    [CreateAssetMenu(menuName = "MustDie/PlayerDatabase", fileName = "PlayerDatabase")]

    public class PlayerDatabase : ScriptableObject
    {
        public string Spreadsheet = "";

        [SerializeField] private List<Player> _players = new List<Player>();

        public List<Player> GetAll()
        {
            return _players;
        }

        public Player Get()
        {
            // Throws ArgumentOutOfRangeException when the list is empty.
            return _players[0];
        }
        
        public Player FindById(string uid)
        {
            // SingleOrDefault returns null when no Id matches and throws InvalidOperationException
            // when more than one does.
            return _players.SingleOrDefault(x => x.Id == uid);
        }

        public void Add(Player key)
        {
            if (FindById(key.Id) == null)
                _players.Add(key);
            else
                throw new ArgumentException("Player with Id \"" + key.Id + "\" is exists");
        }
    }
}
