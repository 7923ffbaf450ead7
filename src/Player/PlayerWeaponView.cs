/*
 * Finds a weapon's scene objects by comparing each entry's NameWeapon enum text with the given
 * name. It then shows or hides that weapon's prefab, or returns its animator, shoot point or
 * transform.
 */
using System.Linq;
using UnityEngine;
using Weapon_Player;

namespace Player
{
    public class PlayerWeaponView : MonoBehaviour
    {
        [SerializeField] private WeaponObject[] _weaponObjects;

        public void SetCurrentWeaponVisible(string name, bool value)
        {
            // SingleOrDefault throws if two entries share the same name.
            var weapon = _weaponObjects.SingleOrDefault(w => w.NameWeapon.ToString() == name);
            weapon.WeaponPrefab.SetActive(value);
        }

        public Animator AnimatorWep(string name)
        {
            var weapon = _weaponObjects.SingleOrDefault(w => w.NameWeapon.ToString() == name);
            return weapon.WeaponAnimator;
        }

        public Transform GetShootPoint(string name)
        {
            var weapon = _weaponObjects.SingleOrDefault(w => w.NameWeapon.ToString() == name);
            return weapon.ShootPoint;
        }

        public Transform GetCartrigePoint(string name)
        {
            var weapon = _weaponObjects.SingleOrDefault(w => w.NameWeapon.ToString() == name);
            // The cartridge point is the weapon prefab's own transform.
            return weapon.WeaponPrefab.transform;
        }

    }
}
