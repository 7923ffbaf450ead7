/*
 * Privacy-policy prompt with a checkbox. Continue closes the window only while the box is checked,
 * and the check button flips both the flag and the sprite.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Ui {
    public class PrivacyPolicyWindow : MonoBehaviour {
        
        [SerializeField]
        private Button continueButton;
        [SerializeField]
        private Button checkButton;
        [SerializeField]
        private Sprite[] checkSprites;

        private Image _checkImage;

        /// <summary>
        /// Starts false, so the box counts as checked until the first toggle.
        /// </summary>
        private bool _isUnCheck;

        private void Start() {
            _checkImage = checkButton.GetComponent<Image>();

            continueButton.onClick.AddListener(OnContinueClick);
            checkButton.onClick.AddListener(OnCheckButton);
        }

        private void OnContinueClick() {
            if (_isUnCheck) {
                return;
            }
            gameObject.SetActive(false);
        }

        private void OnCheckButton() {
            if(_isUnCheck) {
                // Sprite 0 is shown for the checked state and sprite 1 for the unchecked one.
                _checkImage.sprite = checkSprites[0];
            } else {
                _checkImage.sprite = checkSprites[1];
            }

            _isUnCheck = !_isUnCheck;

        }
    }
}
