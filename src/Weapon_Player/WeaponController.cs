/*
 * A singleton tracking each weapon's ownership through WeaponState objects that read and write
 * PlayerPrefs under "Weapon_" plus the weapon's Name. Init must run first: it builds the states,
 * marks the first weapon as used on the very first run, and initialises then hides the weapons
 * window. Equipping via SetWeaponState(name, Used) demotes the weapon currently used to purchased,
 * refreshes its shop entry and hides its model, then saves the new weapon as used and shows it.
 */
using System.Collections.Generic;
using System.Linq;
using Player;
using Ui;
using UnityEngine;

namespace Weapon_Player
{
    public class WeaponController : SingletonAsComponent<WeaponController>
    {
        public static WeaponController Instance
        {
            get { return (WeaponController) _instance; }
            set { _instance = value; }
        }

        private Weapon[] _weapons;
        private WeaponsWindowView _weaponsWindow;
        private PlayerWeaponView _playerWeaponView;

        private List<WeaponState> _stateWeapon = new List<WeaponState>();

        public void Init(WeaponDatebase weaponDatebase, WeaponsWindowView weaponsWindowView,
            PlayerWeaponView playerWeaponView)
        {
            _stateWeapon.Clear();
            
            _weapons = weaponDatebase.GetAll().ToArray();
            for (int i = 0; i < _weapons.Length; i++)
            {
                var weapon = new WeaponState {NameWeapon = _weapons[i].Name};
                // The key is set during the first pass, so only index 0 of the first-ever Init
                // gets the Used default, and the State setter saves it at once.
                if (i == 0 && !PlayerPrefs.HasKey("FirstWeaponSet"))
                {
                    weapon.State = (int) WSate.Used;
                }
                else
                {
                    // The setter writes the value just read back, so each weapon has a saved key
                    // after Init.
                    weapon.State = PlayerPrefs.GetInt("Weapon_" + weapon.NameWeapon, (int) WSate.NotBought);
                }

                PlayerPrefs.SetString("FirstWeaponSet", "True");

                _stateWeapon.Add(weapon);
            }

            _weaponsWindow = weaponsWindowView;
            _weaponsWindow.Init(_weapons);
            _weaponsWindow.gameObject.SetActive(false);

            _playerWeaponView = playerWeaponView;
        }

        public WeaponState GetWeaponState(string nameWeapon)
        {
            return _stateWeapon.FirstOrDefault(s => s.NameWeapon == nameWeapon);
        }

        public void SetWeaponState(string nameWeapon, WSate weaponState)
        {
            switch (weaponState)
            {
                case WSate.Used:
                    // Read before the new weapon is saved, so this names the old one, and demoting
                    // it first leaves a single Used entry for the second lookup to find.
                    var currentWeaponName = GetCurrentWeaponName();
                    SetWeaponState(currentWeaponName, WSate.Purchased);
                    _weaponsWindow.WeaponsInfo[currentWeaponName].SetBuyButtonView();
                    _playerWeaponView.SetCurrentWeaponVisible(currentWeaponName, false);
                    // Written straight to PlayerPrefs, which WeaponState.State reads, so the list
                    // sees the change without touching its objects.
                    PlayerPrefs.SetInt("Weapon_" + nameWeapon, (int) WSate.Used);
                    currentWeaponName = GetCurrentWeaponName();
                    _playerWeaponView.SetCurrentWeaponVisible(currentWeaponName, true);
                    break;
                case WSate.Purchased:
                    PlayerPrefs.SetInt("Weapon_" + nameWeapon, (int) WSate.Purchased);
                    break;
                case WSate.NotBought:
                    PlayerPrefs.SetInt("Weapon_" + nameWeapon, (int) WSate.NotBought);
                    break;
            }
        }

        public string GetCurrentWeaponName()
        {
            // Returns the first Used weapon in database order.
            return _stateWeapon.FirstOrDefault(s => s.State == (int) WSate.Used).NameWeapon;
        }
    }
}
