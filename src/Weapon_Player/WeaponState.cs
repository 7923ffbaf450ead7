/*
 * A weapon ownership entry whose State is stored only in PlayerPrefs under "Weapon_" plus
 * NameWeapon, defaulting to NotBought.
 */
using UnityEngine;

namespace Weapon_Player
{
    public class WeaponState
    {
        public string NameWeapon;

        public int State
        {
            get { return PlayerPrefs.GetInt("Weapon_" + NameWeapon, (int) WSate.NotBought); }
            set { PlayerPrefs.SetInt("Weapon_" + NameWeapon, value); }
        }
    }
}
