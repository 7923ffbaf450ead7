/*
 * Fills one shop row for a weapon and handles its button. Property setters push each value
 * straight into the UI, and setting Price also wires the button and styles the row from the
 * weapon's state in WeaponController. A click buys a blocked weapon if Global.GoldAmount covers
 * the price, or equips a weapon in the Take state. Both end in the Used state and restyle the row,
 * and a purchase also invokes UpdateMoneyText.
 */
using Weapon_Player;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;

namespace Ui
{
    public class WeaponInfoView : MonoBehaviour
    {
        [SerializeField] private TextMeshProUGUI _weaponNameText;
        public Text DamageText;
        [SerializeField] private Text _shootrateText;

        [SerializeField] private GameObject _price;
        [SerializeField] private Text _priceText;
        [SerializeField] private Text _useTakeText;
        [SerializeField] private Text _buyText;
        [SerializeField] private Image _imageBuyButton;
        [SerializeField] private Image _imageStateBack;
        [SerializeField] private Image _iconWeapon;
        [SerializeField] private Button _priceButton;
        [SerializeField] private SpriteAtlas _spriteAtlas;
        [SerializeField] private Color _whiteColorForText;
        [SerializeField] private Color _brownColorForText;
        
        private Sprite _weaponSprite;
        private string _weaponName;
        private float _shootRate;
        private int _priceAmount;
        /// <summary>
        /// Callback run after a successful purchase, assigned by the window that builds the row.
        /// </summary>
        public Action UpdateMoneyText { get;  set; }

        public Sprite WeaponSprite
        {
            get => _weaponSprite;

            set
            {
                _weaponSprite = value;
                _iconWeapon.sprite = _weaponSprite;
            }
        }

        public string WeaponName
        {
            get => _weaponName;

            set
            {
                _weaponName = value;
                // Underscores become spaces for display, so Big_Gun shows as Big Gun; the raw name
                // is kept for WeaponController lookups.
                _weaponNameText.text = _weaponName.Replace("_", " ");
            }
        }

        public float ShootRate
        {
            get => _shootRate;

            set
            {
                _shootRate = value;
                // The stored value is inverted for display, so 0.25 shows as 4 sh/s.
                _shootrateText.text = (1/_shootRate).ToString("0") + " sh/s";
            }
        }

        public int Price
        {
            get => _priceAmount;

            set
            {
                _priceAmount = value;
                _priceText.text = _priceAmount.ToString();
                // The price shows grey when it exceeds current gold and white otherwise, judged
                // only at the moment Price is set.
                if (_priceAmount > Global.GoldAmount)
                {
                    _priceText.color = Color.gray;
                }
                else
                {
                    _priceText.color = Color.white;
                }
                // InitData reads WeaponName through SetBuyButtonView, so WeaponName has to be set
                // before Price.
                InitData();
            }
        }

        private void InitData()
        {
            _priceButton.onClick.AddListener(OnBuyClick);
            SetBuyButtonView();
        }

        public void SetBuyButtonView()
        {
            // Three looks: Used shows USED with the button disabled and brown text, Take shows
            // TAKE with the button enabled, and any other state shows BUY with the price visible.
            var state = (WSate) WeaponController.Instance.GetWeaponState(WeaponName).State;
            if (state == WSate.Used)
            {
                _useTakeText.text = "USED";
                _buyText.text = "";
                _price.SetActive(false);
                _imageBuyButton.sprite = _spriteAtlas.GetSprite("Weapon Used");
                _imageStateBack.sprite = _spriteAtlas.GetSprite("Dice_Weapon_Used");
                _priceButton.enabled = false;
                _weaponNameText.color = _brownColorForText;
                DamageText.color = _brownColorForText;
                _shootrateText.color = _brownColorForText;
            }
            else if(state == WSate.Take)
            {
                _useTakeText.text = "TAKE";
                _buyText.text = "";
                _price.SetActive(false);
                _imageBuyButton.sprite = _spriteAtlas.GetSprite("Weapon Take");
                _imageStateBack.sprite = _spriteAtlas.GetSprite("Dice_Weapon_Take");
                _priceButton.enabled = true;
                _weaponNameText.color = _whiteColorForText;
                DamageText.color = _whiteColorForText;
                _shootrateText.color = _whiteColorForText;
            }
            else
            {
                _useTakeText.text = "";
                _buyText.text = "BUY";
                _price.SetActive(true);
                _imageBuyButton.sprite = _spriteAtlas.GetSprite("Weapon Buy");
                _imageStateBack.sprite = _spriteAtlas.GetSprite("Dice_Weapon_Buy");
                _priceButton.enabled = true;
                _weaponNameText.color = _whiteColorForText;
                DamageText.color = _whiteColorForText;
                _shootrateText.color = _whiteColorForText;
            }
        }

        private void OnBuyClick()
        {
            Debug.Log("OnBuy");
            // A weapon already Used matches neither branch, so the click does nothing.
            var weaponState = WeaponController.Instance.GetWeaponState(WeaponName);
            // A Blocked weapon is bought: the price comes out of Global.GoldAmount and the weapon
            // goes straight to Used. With 500 gold and a price of 300, gold drops to 200.
            if ((WSate) weaponState.State == WSate.Blocked)
            {
                if (Price <= Global.GoldAmount)
                {
                    SoundManager.Instance.PlaySound("Buy");
                    Global.GoldAmount -= Price;
                    WeaponController.Instance.SetWeaponState(WeaponName,WSate.Used);
                    SetBuyButtonView();
                    UpdateMoneyText?.Invoke();
                }
                else
                {
                    SoundManager.Instance.PlaySound("NoMoney");
                }
                
            }
            else if((WSate) weaponState.State == WSate.Take)
            {
                // A Take weapon becomes Used with one click, at no cost and without the money-text
                // callback.
                SoundManager.Instance.PlaySound("Button");    
                WeaponController.Instance.SetWeaponState(WeaponName, WSate.Used);
                SetBuyButtonView();
            }
            
        }
    }
}
