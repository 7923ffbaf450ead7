/*
 * Runs the lobby's bottom bar, switching between the lobby, the level window and the weapon
 * window. Each switch sets animator triggers, then uses Invoke to swap panels and button text 0.6
 * s later. Two flags record which window is open; both false means the lobby is shown. The play
 * button is shared: the first press opens the level window, and a second press while it is open
 * calls the callback that LevelsWindowView registers. The privacy-policy window is shown once, on
 * first launch.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Ui {
    public class LobbyPanelView : MonoBehaviour {

        [SerializeField]
        private GameObject _levelWindow;

        [SerializeField]
        private GameObject _weaponWindow;

        [SerializeField]
        private GameObject _topPanel;

        [SerializeField]
        private GameObject _middlePanel;

        [SerializeField]
        private TextMeshProUGUI _weaponText;

        [SerializeField]
        private Button _playButton;

        [SerializeField]
        private Image _bottomPanelImage;

        [SerializeField]
        private Button _weaponButton;

        [SerializeField]
        private Sprite[] _playButtonSprites;

        [SerializeField]
        private GameObject _playerGameObject;

        [SerializeField]
        private GameObject privacyPolicyWindow;

        private WeaponsWindowView _weaponsWindowView;
        private Image _playButtonImage;

        /// <summary>
        /// Set from LevelsWindowView.Awake and called without a null check, so it must be assigned
        /// before play is pressed twice.
        /// </summary>
        private Action _onPlayClickInLevelWindow;

        /// <summary>
        /// At most one of these is true. SetLobby clears both.
        /// </summary>
        private bool _isLevelWindow;
        private bool _isWeaponWindow;

        private Animator _animator;
        private Animator _animatorLevelWindow;
        private Animator _animatorWeaponWindow;

        public Action OnPlayClickInLevelWindow { get => _onPlayClickInLevelWindow; set => _onPlayClickInLevelWindow = value; }

        private void Awake() {
            _weaponsWindowView = _weaponWindow.GetComponent<WeaponsWindowView>();
            _animator = GetComponent<Animator>();

            _animatorLevelWindow = _levelWindow.GetComponent<Animator>();
            _animatorWeaponWindow = _weaponWindow.GetComponent<Animator>();

        }

        private void Start() {

            // Activates both windows so their own Awake/Start run, including LevelsWindowView
            // registering its play callback.
            _levelWindow.SetActive(true);
            _weaponWindow.SetActive(true);
            
            _playButtonImage = _playButton.GetComponent<Image>();
            _playButton.onClick.AddListener(OnPlayClick);
            _weaponButton.onClick.AddListener(OnWeaponClick);
            _weaponText.text = "Weapon";
            _playerGameObject.SetActive(false);

            // The key is written immediately, so the privacy window appears one second after the
            // first launch only.
            if (!PlayerPrefs.HasKey("StartFirstTime1")) {
                PlayerPrefs.SetString("StartFirstTime1", "TRUE");
                Invoke("ShowPrivacyPolicy", 1f);
            }

        }

        private void ShowPrivacyPolicy() {
            privacyPolicyWindow.SetActive(true);
        }

        private void OnPlayClick() {
            // A second press while the level window is open clears the flag and hands the press to
            // the level window, which loads the level.
            if(_isLevelWindow) {
                _isLevelWindow = false;
                _onPlayClickInLevelWindow();
                return;
            }

            _animator.SetTrigger("Off Lobby");
            _animatorLevelWindow.SetTrigger("OpenLW");

            Invoke("StartBottomLevelPanel", .6f);

            _isLevelWindow = true;

            SoundManager.Instance.PlaySound("Button", 1f);
        }

        private void StartBottomLevelPanel() {
            _animator.SetTrigger("Start Bottom Panel");
            
            _levelWindow.SetActive(true);
            _topPanel.SetActive(false);
            _middlePanel.SetActive(false);

            _weaponText.text = "Lobby";

            // Sprite index 1 is the level-window look of the play button. SetLobby restores index
            // 0.
            _playButtonImage.sprite = _playButtonSprites[1];
        }

        private void OnWeaponClick() {
            SoundManager.Instance.PlaySound("Button", 1f);

            // From either window, the same button returns to the lobby. Only the window that is
            // open gets its close trigger.
            if(_isLevelWindow || _isWeaponWindow) {
                _animator.SetTrigger("Off Bottom Panel");
                
                if(_isLevelWindow) {
                _animatorLevelWindow.SetTrigger("CloseLW");
                }

                if (_isWeaponWindow) {
                    _animatorWeaponWindow.SetTrigger("CloseWW");
                }

                Invoke("StartLobbyPanel", .6f);
            } else {
                _animator.SetTrigger("Off Lobby");
                _animatorWeaponWindow.SetTrigger("OpenWW");

                Invoke("StartBottomWeaponPanel", 0.6f);

                _isWeaponWindow = true;
            }

            // Re-enables play in every case, since the level window may have greyed it out for a
            // passed level.
            SetPlayButtonActive(true);
        }

        private void StartBottomWeaponPanel() {
            _animator.SetTrigger("Start Bottom Panel");
            
            // The weapon view hides the play button and the bottom panel image. SetLobby shows
            // both again.
            _playButton.gameObject.SetActive(false);
            _bottomPanelImage.enabled = false;
            _weaponWindow.SetActive(true);
            _weaponsWindowView.SetScroll();
            _weaponText.text = "Lobby";
            _topPanel.SetActive(false);
            _middlePanel.SetActive(false);
            _playerGameObject.SetActive(true);
        }

        private void StartLobbyPanel() {

            _animator.SetTrigger("Start Lobby Panel");
            _playerGameObject.SetActive(false);
            SetLobby();
        }

        private void SetLobby() {
            _isLevelWindow = false;
            _isWeaponWindow = false;

            _weaponText.text = "Weapon";
            _topPanel.SetActive(true);
            _middlePanel.SetActive(true);
            _playButton.gameObject.SetActive(true);
            _bottomPanelImage.enabled = true;
            _playButtonImage.sprite = _playButtonSprites[0];
        }

        public void SetPlayButtonActive(bool active) {
            // An inactive button is also tinted gray, and white when active.
            if(active) {
                _playButton.interactable = true;
                _playButtonImage.color = Color.white;
            } else {
                _playButton.interactable = false;
                _playButtonImage.color = Color.gray;
            }
        }
    }
}
