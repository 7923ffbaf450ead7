/*
 * A consumable item button that shows the item count and a cooldown. A click disables the button,
 * runs the action given to SetAction and starts a 10-second countdown that Update drains each
 * frame while shrinking _kdImage's fill from 1 to 0. SetConsumableButton enables the button only
 * for a positive amount with no cooldown running, and when the countdown ends the last amount
 * given decides whether it re-enables.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Ui
{
    public class ConsumablesButtonsView : MonoBehaviour
    {
        [SerializeField] private TextMeshProUGUI _amountText;
        [SerializeField] private Image _kdImage;
        private float _kdTimer = 10;
        
        private float _currentKdTimer;
        private bool _isKd;
        
        private Button _thisButton;
        private int _itemAmount;

        public Action _onClickButton;

        private void Awake()
        {
            _thisButton = GetComponent<Button>();
        }

        private void Start()
        {
            _thisButton.onClick.AddListener(KdStart);
            _kdImage.fillAmount = 0;
        }

        public void SetAction(Action onClick)
        {
            _onClickButton = onClick;
        }

        private void KdStart()
        {
            _currentKdTimer = _kdTimer;
            _isKd = true;
            SetInterectable(false);
            // SetAction must have supplied the action before the first click.
            _onClickButton();
        }

        private void SetInterectable(bool value)
        {
            _thisButton.interactable = value;
        }

        public void SetConsumableButton(int amount)
        {
            _itemAmount = amount;
            _amountText.text = _itemAmount.ToString();
            if (_itemAmount > 0 && !_isKd)
            {
                SetInterectable(true);
            }
            else
            {
                SetInterectable(false);
            }
        }

        private void Update()
        {
            if (_isKd)
            {
                _currentKdTimer -= Time.deltaTime;
                if (_currentKdTimer <= 0)
                {
                    _currentKdTimer = 0;
                    _isKd = false;
                    SetInterectable(_itemAmount > 0);
                }

                // With 2.5 s left of 10 the fill is 0.25, and it reaches 0 when the timer is
                // clamped.
                _kdImage.fillAmount = _currentKdTimer / _kdTimer;
            }
        }
    }
}
