/*
 * Lobby shop for power upgrades and aid kits, priced from the player record in PlayerDatabase. A
 * buy click only checks that gold covers the price. It then opens PurchaseWindowView with BuyPower
 * or BuyAidKit as the confirm callback. The callback deducts gold, adds one to the matching Global
 * count and refreshes the labels. It also calls UpdateMoneyText so whoever shows gold can redraw.
 */
using Player;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Ui {
    public class MiddlePanelInLobby : MonoBehaviour {

        [SerializeField]
        private PlayerDatabase _playerDatabase;

        [SerializeField]
        private Button _powerBuyButton; 

        [SerializeField]
        private Button _aidKitBuyButton;

        private Player.Player _player;

        [SerializeField]
        private TextMeshProUGUI _powerCount;
        [SerializeField]
        private TextMeshProUGUI _powerPrice;
        [SerializeField]
        private TextMeshProUGUI _powerInfo;

        [SerializeField]
        private TextMeshProUGUI _aidKitCount;
        [SerializeField]
        private TextMeshProUGUI _aidKitPrice;
        [SerializeField]
        private TextMeshProUGUI _aidKitInfo;

        [SerializeField]
        private GameObject _purchaseWindow;
        
        private PurchaseWindowView _purchaseWindowView;

        /// <summary>
        /// Invoked without a null check from both Update methods, so it must be set before Start
        /// runs.
        /// </summary>
        public Action UpdateMoneyText { get; set;}

        private void Start() {
            _purchaseWindowView = _purchaseWindow.GetComponent<PurchaseWindowView>();

            _powerBuyButton.onClick.AddListener(OnPowerBuyClick);
            _aidKitBuyButton.onClick.AddListener(OnAidKitBuyClick);

            _player = _playerDatabase.Get();
            UpdatePowerInfo();
            UpdateAidKitInfo();
        }

        private void OnPowerBuyClick() {
            
            // Gold is only checked here. The actual deduction happens later in BuyPower, if the
            // purchase is confirmed.
            if(_player.PowerPrice <= Global.GoldAmount) {
                _purchaseWindow.SetActive(true);
                string description = "DMG - X" + _player.PowerCount;
                _purchaseWindowView.SetInfoPuchase(BuyPower, "Power", description, _player.PowerPrice);
                SoundManager.Instance.PlaySound("Button", 1f);
            } else {
                SoundManager.Instance.PlaySound("NoMoney", 1f);
            }
        }

        private void OnAidKitBuyClick() {
           
            if (_player.HpPrice <= Global.GoldAmount) {
                _purchaseWindow.SetActive(true);
                // The float cast avoids integer division. Example: HpCount 25, Health 100 gives 25
                // / 100 * 100 = 25, shown as "HP + 25%".
                int percent = Mathf.RoundToInt((float)_player.HpCount / _player.Health * 100f);
                string description = "HP + " + percent + "%";
                _purchaseWindowView.SetInfoPuchase(BuyAidKit, "Health", description, _player.HpPrice);
                SoundManager.Instance.PlaySound("Button", 1f);
            } else {
                SoundManager.Instance.PlaySound("NoMoney", 1f);
            } 
            
        }

        private void BuyPower() {
            Global.GoldAmount -= _player.PowerPrice;
            Global.PowerAmount += 1;

            UpdatePowerInfo();
        }

        private void UpdatePowerInfo() {
            _powerCount.text = Global.PowerAmount.ToString();
            _powerPrice.text = _player.PowerPrice.ToString();
            // "00%" is appended to the count, so PowerCount 2 shows "DMG - 200%".
            _powerInfo.text = "DMG - " + _player.PowerCount + "00%";

            UpdateMoneyText.Invoke();
        }

        private void BuyAidKit() {
            Global.GoldAmount -= _player.HpPrice;
            Global.AidKitAmount += 1;

            UpdateAidKitInfo();
        }

        private void UpdateAidKitInfo() {
            
            UpdateMoneyText.Invoke();

            _aidKitCount.text = Global.AidKitAmount.ToString();
            _aidKitPrice.text = _player.HpPrice.ToString();
            _aidKitInfo.text = "Heal +" + Mathf.RoundToInt((float)_player.HpCount / _player.Health * 100) + "%";
        }
    }
}
