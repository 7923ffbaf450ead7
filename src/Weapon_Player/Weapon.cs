/*
 * A serializable weapon record kept in WeaponDatebase with names, id, damage, fire rate and price.
 */
using System;

namespace Weapon_Player
{
    [Serializable]
    public class Weapon
    {
        public string Name;
        public string Id;
        public NameWeapon NameWeapon;
        public int Damage;
        public float Shootrate;
        public int Price;
    }
}
