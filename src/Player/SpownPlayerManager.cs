/*
 * Places the player object at the level's named spawn point in Start. Every point is disabled, the
 * one named by NameSpownPointPlayer is enabled, and the player takes its position and rotation.
 * CurrentLevel must already be set; GameManager assigns it in Awake.
 */
using System.Linq;
using UnityEngine;

namespace Player
{
    public class SpownPlayerManager : MonoBehaviour
    {
        private GameObject _player;
        [SerializeField] private GameObject[] _spownPoints;
        private string _nameSpownPoint;
        private Level _currentLevel;

        public Level CurrentLevel
        {
            get => _currentLevel;
            set => _currentLevel = value;
        }

        private void Start()
        {
            var players = FindObjectsOfType<PlayerObjectTag>();
            _player = players.FirstOrDefault(x => x.PlayerTag == PlayerTag.PlayerPrefab).gameObject;
            _nameSpownPoint = _currentLevel.NameSpownPointPlayer;
            foreach (var point in _spownPoints)
            {
                point.SetActive(false);
            }
            var spownPoint = _spownPoints.FirstOrDefault(p => p.name == _nameSpownPoint);
            spownPoint.SetActive(true);
            _player.transform.position = spownPoint.transform.position;
            _player.transform.rotation = spownPoint.transform.rotation;
        }
    }
}
