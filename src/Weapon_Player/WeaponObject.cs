/*
 * A serializable link from a NameWeapon value to its scene objects: prefab, animator and shoot
 * point, with the private serialized fields exposed through read-write properties.
 */
using System;
using UnityEngine;

namespace Weapon_Player
{
    [Serializable]
    public class WeaponObject
    {
        [SerializeField] private Animator _weaponAnimator;
        [SerializeField] private Transform _shootPoint;

        public NameWeapon NameWeapon;
        public GameObject WeaponPrefab;

        public Transform ShootPoint
        {
            get => _shootPoint;
            set => _shootPoint = value;
        }

        public Animator WeaponAnimator
        {
            get => _weaponAnimator;
            set => _weaponAnimator = value;
        }
    }
}
