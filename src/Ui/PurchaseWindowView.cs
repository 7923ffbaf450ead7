/*
 * Confirmation dialog for a shop purchase. SetInfoPuchase stores the buy callback and fills the
 * title, icon, description and price. Buy plays a sound, runs the stored callback and hides the
 * window. Close just hides it, so nothing is bought.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.U2D;

namespace Ui {
    public class PurchaseWindowView : MonoBehaviour {

        [SerializeField]
        private Button _buyButton;

        [SerializeField]
        private Button _closeButton;

        [SerializeField]
        private Image _icon;

        [SerializeField]
        private TextMeshProUGUI _titleText;

        [SerializeField]
        private TextMeshProUGUI _confirmText;

        [SerializeField]
        private TextMeshProUGUI _description;

        [SerializeField]
        private TextMeshProUGUI _price;

        [SerializeField]
        private SpriteAtlas _spriteAtlas;

        /// <summary>
        /// Replaced on every SetInfoPuchase and called without a null check, so it must be set
        /// before the window can be bought from.
        /// </summary>
        private Action _onBuy;

        private void Start() {
            _buyButton.onClick.AddListener(OnBuyClick);
            _closeButton.onClick.AddListener(OnCloseClick);
        }

        private void OnCloseClick() {
            SoundManager.Instance.PlaySound("Button", 1f);
            gameObject.SetActive(false);
        }

        private void OnBuyClick() {
            SoundManager.Instance.PlaySound("Buy", 1f);
            // The callback runs before the window hides, so the buyer's state is updated first.
            _onBuy();
            gameObject.SetActive(false);
        }

        public void SetInfoPuchase(Action onBuy, string nameProduct, string description, int price) {
            _onBuy = onBuy;

            _confirmText.text = "a " + nameProduct + "?";
            _titleText.text = nameProduct;
            // Only the exact name "Health" gets the "Hp" icon. Any other product shows "Dmg".
            if(nameProduct == "Health") {
                _icon.sprite = _spriteAtlas.GetSprite("Hp");
            } else {
                _icon.sprite = _spriteAtlas.GetSprite("Dmg");
            }
            _description.text = description;
            _price.text = price.ToString();
        }
    }
}
