/*
 * Builds the weapon shop list and scrolls it to the current weapon. Init creates one
 * WeaponInfoView per weapon, fills it and indexes it by name in WeaponsInfo. SetScroll finds the
 * current weapon's row and works out a vertical scroll position from that row's offset.
 * UpdateMoneyText must be assigned before Init, because each row copies the delegate when it is
 * created.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Weapon_Player;

namespace Ui
{
    public class WeaponsWindowView : MonoBehaviour
    {
        [SerializeField] private GameObject _weaponInfoPrefab;
        [SerializeField] private RectTransform _listContent;

        [SerializeField] private UnityEngine.U2D.SpriteAtlas _spriteAtlasWeapons;
        [SerializeField] private ScrollRect _scrollRect;
        [SerializeField] private RectTransform _scrollView;
        private int _allWeaponsAmount;
        private Weapon[] _weapons;
        private Dictionary<string, WeaponInfoView> _weaponsInfo;

        public Dictionary<string, WeaponInfoView> WeaponsInfo
        {
            get => _weaponsInfo;

            set => _weaponsInfo = value;
        }
        public Action UpdateMoneyText { get; set; }

        public void Init(Weapon[] weapons)
        {
            _weapons = weapons;
            _allWeaponsAmount = _weapons.Length;
            _weaponsInfo = new Dictionary<string, WeaponInfoView>();
            CreateWeaponsInfo();
        }

        private void CreateWeaponsInfo()
        {
            for (var i = 0; i < _allWeaponsAmount; i++)
            {
                var weaponInfo = Instantiate(_weaponInfoPrefab, _listContent);
                weaponInfo.name = "Weapon " + (i + 1);
                var wInfo = weaponInfo.GetComponent<WeaponInfoView>();
                // Order matters here: the Price setter styles the row by this name.
                wInfo.WeaponName = _weapons[i].Name;
                wInfo.DamageText.text = _weapons[i].Damage.ToString();
                wInfo.ShootRate = _weapons[i].Shootrate;
                wInfo.Price = _weapons[i].Price;
                wInfo.WeaponSprite = _spriteAtlasWeapons.GetSprite(_weapons[i].Name);
                wInfo.UpdateMoneyText = UpdateMoneyText;
                // Dictionary.Add throws ArgumentException if two weapons share a name.
                _weaponsInfo.Add(wInfo.WeaponName, wInfo);
            }
        }

        public void SetScroll()
        {
            var weaponName = WeaponController.Instance.GetCurrentWeaponName();
            // Throws KeyNotFoundException when the current weapon has no row.
            var rect = WeaponsInfo[weaponName].GetComponent<RectTransform>();
            SetUpScrollPosition(rect);
        }
        
        private void SetPositionScroll(float position, Action end)
        {
            _scrollRect.verticalNormalizedPosition = position;
            // The callback runs right after the position is set, in the same call.
            end?.Invoke();
        }

        private void SetUpScrollPosition(RectTransform rectT)
        {
            // Scrolls to the bottom first, then works out the target from the row's distance below
            // the top. With y -900, a 400 view and 2000 content, 1 - (900 - 400) / 2000 gives
            // 0.75. A row within the first view height snaps to the top (1). A row closer than two
            // view heights to the content end snaps to the bottom (0): y -1300 leaves 700, which
            // is less than 800.
            SetPositionScroll(0, () =>
            {
                var posFromDown = rectT.anchoredPosition.y;
                var scrollPosition = 1f - (Mathf.Abs(posFromDown) - Mathf.Abs(_scrollView.sizeDelta.y)) /
                    _scrollRect.content.sizeDelta.y;
                if (Mathf.Abs(posFromDown) < Mathf.Abs(_scrollView.sizeDelta.y))
                {
                    scrollPosition = 1;
                }

                if (_scrollRect.content.sizeDelta.y - Mathf.Abs(posFromDown) <
                    Mathf.Abs(_scrollView.sizeDelta.y) * 2)
                {
                    scrollPosition = 0;
                }

                SetPositionScroll(scrollPosition, () => { });
            });
        }
    }
}
