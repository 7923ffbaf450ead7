/*
 * A ScriptableObject asset holding the weapon list, created from the MustDie/WeaponDatebase menu.
 * Lookups use SingleOrDefault, so they return null when nothing matches and throw if two weapons
 * share the searched NameWeapon or Id. Add rejects a duplicate Id with an ArgumentException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Weapon_Player
{
    [CreateAssetMenu(menuName = "MustDie/WeaponDatebase", fileName = "WeaponDatebase")]
    public class WeaponDatebase : ScriptableObject
    {
        public string Spreadsheet = "";

        [SerializeField] private List<Weapon> _weapons = new List<Weapon>();

        public List<Weapon> GetAll()
        {
            return _weapons;
        }

        public Weapon Get(NameWeapon name)
        {
            return _weapons.SingleOrDefault(w => w.NameWeapon == name);
        }

        public Weapon FindById(string uid)
        {
            return _weapons.SingleOrDefault(x => x.Id == uid);
        }

        public void Add(Weapon key)
        {
            if (FindById(key.Id) == null)
            {
                _weapons.Add(key);
            }
            else
            {
                throw new ArgumentException("Weapon with Id \"" + key.Id + "\" is exists");
            }
        }
    }
}
