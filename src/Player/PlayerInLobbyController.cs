/*
 * In the lobby, shows the player model holding whichever weapon WeaponController reports as
 * current.
 */
using UnityEngine;

namespace Player
{
    public class PlayerInLobbyController : MonoBehaviour
    {
        [SerializeField] private Animator _animator;
        private PlayerWeaponView _playerWeaponView;

        private void Awake()
        {
            // Awake caches components so that Start can use the weapon view; the Animator on this
            // object replaces any inspector value.
            _animator = GetComponent<Animator>();
            _playerWeaponView = GetComponent<PlayerWeaponView>();
        }

        private void Start()
        {
            var weapon = Weapon_Player.WeaponController.Instance.GetCurrentWeaponName();
            _playerWeaponView.SetCurrentWeaponVisible(weapon, true);
        }
    }
}
