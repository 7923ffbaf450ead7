/*
 * Settings window for sound, music, camera mode and camera sensitivity, with close and menu
 * buttons. Sound and music on/off live in PlayerPrefs as 0/1 and double as indexes into
 * _toggleSprite. Camera mode and sensitivity live in Global, with a slider and a text field kept
 * in step through SetSencitivity. Callers can pass callbacks with SetActionSettings that fire
 * after camera mode or sensitivity changes. Closing the window or leaving for the menu resets
 * Time.timeScale to 1.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Ui {
    public class SettingWindowView : MonoBehaviour {

        [SerializeField]
        private Button _soundButton;

        [SerializeField]
        private Button _musicButton;

        [SerializeField]
        private Image _soundImage;

        [SerializeField]
        private Image _musicImage;

        [SerializeField]
        private Sprite[] _toggleSprite;

        [SerializeField]
        private GameObject _cameraPanel;

        [SerializeField]
        private Button _closeWindow;

        [SerializeField]
        private Button _menuButton;

        [SerializeField]
        private Slider _slider;

        [SerializeField]
        private Toggle _firstPersonCameraToggle;
        
        [SerializeField]
        private Toggle _thirdPersonCameraToggle;

        [SerializeField]
        private InputField _inputFieldSens;

        [SerializeField]
        private Button _backgroundButton;

        private float _currentSensValue;

        /// <summary>
        /// Both callbacks are optional and invoked with ?., so the window works without
        /// SetActionSettings.
        /// </summary>
        private Action _changeCameraLook;
        private Action _changeCameraSens;

        private void Awake() {
            // The menu button is optional, and every use is guarded.
            if (_menuButton) {
                _menuButton.onClick.AddListener(OnClickMenu);
            }
            _backgroundButton.onClick.AddListener(CloseWindow);

            _closeWindow.onClick.AddListener(CloseWindow);

            _slider.onValueChanged.AddListener(SetSencitivity);
            _inputFieldSens.onEndEdit.AddListener(SensEnter);

            _soundButton.onClick.AddListener(SetSound);
            _musicButton.onClick.AddListener(SetMusic);

            
            // On first launch, sets defaults: first-person camera, sound and music on. It also
            // writes FirstStart so this runs once.
            if (!PlayerPrefs.HasKey("FirstStart")) {
                Global.IsFpsCamera = "True";
                _firstPersonCameraToggle.isOn = true;
                _thirdPersonCameraToggle.isOn = false;
                _soundImage.sprite = _toggleSprite[1]; // true by default
                _musicImage.sprite = _toggleSprite[1]; // true by default
                PlayerPrefs.SetInt("SoundState", 1);
                PlayerPrefs.SetInt("MusicState", 1);
                PlayerPrefs.SetInt("FirstStart", 1);
            } else {
                // The stored 0 or 1 is used directly as the sprite index.
                _soundImage.sprite = _toggleSprite[PlayerPrefs.GetInt("SoundState")];
                _musicImage.sprite = _toggleSprite[PlayerPrefs.GetInt("MusicState")];
                if (Global.IsFpsCamera == "True") {
                    _firstPersonCameraToggle.isOn = true;
                    _thirdPersonCameraToggle.isOn = false;
                } else {
                    _firstPersonCameraToggle.isOn = false;
                    _thirdPersonCameraToggle.isOn = true;
                }
            }

            // Toggle listeners are added after the initial isOn values, so setting them above
            // plays no sound and fires no callback.
            _firstPersonCameraToggle.onValueChanged.AddListener(OnFPCameraClick);
            _thirdPersonCameraToggle.onValueChanged.AddListener(OnTPCameraClick);
        }

        private void OnEnable() {
            if (_menuButton) {
                // The menu button is shown only outside scene 0, since it loads scene 0.
                if(SceneManager.GetActiveScene().buildIndex > 0) {
                    _menuButton.gameObject.SetActive(true);
                } else {
                    _menuButton.gameObject.SetActive(false);
                }
            }

            _currentSensValue = Global.CameraSens;
            // Changing the slider value can itself call SetSencitivity. The explicit call below
            // also covers an unchanged value, so the text and callback always refresh.
            _slider.value = _currentSensValue;

            SetSencitivity(_currentSensValue);
        }

        private void SetSound() {
            
            SoundManager.Instance.PlaySound("Button", 1f);

            // Sound only records the new state. Music below also pauses or resumes playback.
            if (PlayerPrefs.GetInt("SoundState") == 1) {
                _soundImage.sprite = _toggleSprite[0];
                PlayerPrefs.SetInt("SoundState", 0);
            } else {
                _soundImage.sprite = _toggleSprite[1];
                PlayerPrefs.SetInt("SoundState", 1);
            }
        }

        private void SetMusic() {
            
            SoundManager.Instance.PlaySound("Button", 1f);

            if (PlayerPrefs.GetInt("MusicState") == 1) {
                _musicImage.sprite = _toggleSprite[0];
                PlayerPrefs.SetInt("MusicState", 0);
                SoundManager.Instance.Pause();
            } else {
                _musicImage.sprite = _toggleSprite[1];
                PlayerPrefs.SetInt("MusicState", 1);
                SoundManager.Instance.UnPause();
            }
        }

        private void SensEnter(string sens) {
            float value;
            if (!float.TryParse(sens, out value)) {
                // Not a number: the field shows the current value again.
                SetSencitivity(_slider.value);
                return;
            }
            // Setting the slider calls SetSencitivity when the value changes, which reformats the
            // field text.
            _slider.value = value;
            Global.CameraSens = value;
        }

        public void SetActionSettings(Action look, Action sens) {
            _changeCameraLook = look;
            _changeCameraSens = sens; 
        }

        private void SetSencitivity(float speed) {
            // Shows one decimal place, so 2.46 is displayed as "2.5", while the unrounded value is
            // stored.
            _inputFieldSens.text = speed.ToString("0.0");
            Global.CameraSens = speed;
            _changeCameraSens?.Invoke();
        }

        private void CloseWindow() {
            SoundManager.Instance.PlaySound("Button", 1f);
            gameObject.SetActive(false);
            // Restores normal time speed on close.
            Time.timeScale = 1f;
        }

        /// <summary>
        /// Both toggles write the same global with opposite meanings: on here means first-person,
        /// and on in the other means third-person.
        /// </summary>
        private void OnFPCameraClick(bool value) {
            SoundManager.Instance.PlaySound("Button", 1f);
    
            if (value) {
                Global.IsFpsCamera = "True";
            } else {
                Global.IsFpsCamera = "False";
            }        
    
            _changeCameraLook?.Invoke();
            Debug.Log("OnFPCameraClick - " + value.ToString());
        }

        private void OnTPCameraClick(bool value) {
            
            SoundManager.Instance.PlaySound("Button", 1f);

            if (value) {
                Global.IsFpsCamera = "False";
            } else {
                Global.IsFpsCamera = "True";
            }
            
            _changeCameraLook?.Invoke();
            Debug.Log("OnTPCameraClick - " + value.ToString());
        }

        private void OnClickMenu() {
            SoundManager.Instance.PlaySound("Button", 1f);
            Time.timeScale = 1f;
            // The menu loads after the button sound's length, so the click is heard first.
            Invoke("LoadMenu", SoundManager.Instance.GetSoundLength("Button"));
        }

        private void LoadMenu() {
            SoundManager.Instance.StopSound();
            SceneManager.LoadScene(0);
            Time.timeScale = 1f;
        }
    }
}
