/*
 * Builds the level-select strip and keeps the chosen level in sync with Global.CurrentLevel. Start
 * creates one button per database level and sizes the scroll content from the button prefab width
 * and the layout spacing. It also works out the anchored x position that centres each button. On
 * each enable the view picks a level and jumps the content to it. When a drag ends, StopScrolling
 * finds the nearest stored position and tweens there. It then selects that level and updates the
 * lobby's play button. Play runs through LobbyPanelView's callback: a short sound delay, then the
 * level's scene loads.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.U2D;
using UnityEngine.UI;

namespace Ui {
    public class LevelsWindowView : MonoBehaviour {

        [SerializeField]
        private LevelsDatabase _levelsDatabase;

        [SerializeField]
        private GameObject _levelButton;

        [SerializeField]
        private RectTransform _scrollContent;

        [SerializeField]
        private HorizontalLayoutGroup _horizontalLayoutGroup;

        [SerializeField]
        private SpriteAtlas _starsAtlas;

        [SerializeField]
        private Button _playButton;

        private List<Level> _levels;
        private int _numCurrentLevel;
        
        /// <summary>
        /// Width of the button prefab, read in Awake so OnEnable and Start can compute positions
        /// before any button exists.
        /// </summary>
        private float _sizeLevelButtonX;  
        private float _spacingX;
        /// <summary>
        /// Scroll bounds for the content's x. Positions are negative, so the max is near level 1
        /// and the min is near the last level.
        /// </summary>
        private float _clampScrollMax;
        private float _clampScrollMin;

        [SerializeField]
        private ScrollRect _scrollRect;

        /// <summary>
        /// Filled in Start in level order, so index i holds the content position that centres level
        /// i + 1.
        /// </summary>
        private List<Vector2> _levelPositions = new List<Vector2>();

        private LobbyPanelView _lobbyPanelView;

        [SerializeField]
        private Image _frameSelect;

        private Image[] _framesOnLevelButton;

        /// <summary>
        /// Registers OnPlayClick with the lobby, so a play press while the level window is open
        /// loads the selected level.
        /// </summary>
        private void Awake() {
            
            _lobbyPanelView = FindObjectOfType<LobbyPanelView>();
            _lobbyPanelView.OnPlayClickInLevelWindow = OnPlayClick;

            _sizeLevelButtonX = _levelButton.GetComponent<RectTransform>().sizeDelta.x; 
            _spacingX = _horizontalLayoutGroup.spacing;
        }

        private void Start() {

            _levels = _levelsDatabase.GetAll();
            int numberLevels = _levels.Count;
            
            _framesOnLevelButton = new Image[numberLevels];

           
            // Example: buttons 200 wide, spacing 20, 5 levels gives 200*5 + 20*4 = 1080.
            float scrollContentWidth = _levelButton.GetComponent<RectTransform>().sizeDelta.x * numberLevels +
                                         _horizontalLayoutGroup.spacing * (numberLevels - 1);
                                         
            _scrollContent.sizeDelta = new Vector2(scrollContentWidth, _scrollContent.sizeDelta.y);

            // With width 200 and spacing 20, level 1 sits at -100, so the max is -90. Level 5 sits
            // at -980, so the min is -990. This allows 10 units of overscroll at each end.
            _clampScrollMax = PositionButtonForCurrentLevel(1).x + 10f;
            _clampScrollMin = PositionButtonForCurrentLevel(numberLevels).x - 10f;

            
            for (int i = 0; i < numberLevels; i++) {
                int numCurrentLevel = i + 1;
                LevelInfoView levelInfoView = Instantiate(_levelButton, _scrollContent).GetComponent<LevelInfoView>();
                // LevelsStates is indexed like the database list, so it needs at least as many
                // entries as there are levels.
                int stateLevel = LevelController.Instance.LevelsStates[i].State;
                levelInfoView.SetInfo(stateLevel, _starsAtlas, numCurrentLevel, _scrollContent, _sizeLevelButtonX, _spacingX,
                                        _clampScrollMin, _clampScrollMax, _levels[i].NameInLevelWindow); 
                
                
                Button levelButton = levelInfoView._levelButton;
                // The lambda captures the per-iteration copy numCurrentLevel, so each button
                // reports its own number. Capturing i would give every button the final loop
                // value.
                levelButton.onClick.AddListener(() => OnLevelClick(numCurrentLevel));
                if(stateLevel == (int)StateLevel.PassLevel) {
                    levelButton.interactable = false;
                }

                _levelPositions.Add(PositionButtonForCurrentLevel(numCurrentLevel));
                _framesOnLevelButton[i] = levelInfoView.FrameSelectedImage;
            }

            _playButton.onClick.AddListener(OnPlayClick);

            // Start runs after the first OnEnable, which already set _numCurrentLevel, so this
            // only lights that level's frame.
            OnClickLevel(_numCurrentLevel);
        }

        /// <summary>
        /// Enables just the frame at index numLevel - 1. A number outside 1..count turns every
        /// frame off.
        /// </summary>
        private void OnClickLevel(int numLevel) {
            for (int i = 0; i < _framesOnLevelButton.Length; i++) {
                _framesOnLevelButton[i].enabled = (i == numLevel - 1);
            }
        }

        /// <summary>
        /// Chooses the level first, then snaps the content to it. One second later the layout group
        /// is disabled, so it stops arranging the buttons.
        /// </summary>
        private void OnEnable() {
            LevelInfoUpdate(true);

            ScrollToCurrentLevel();
            Invoke("LayoutOff", 1);
        }

        private void LayoutOff() {
            _horizontalLayoutGroup.enabled = false;
        }


        /// <summary>
        /// The centre of button n is width/2 + (width + spacing)*(n - 1), returned negated for the
        /// content offset. Example: width 200, spacing 20, level 3 gives 100 + 440 = 540, so x =
        /// -540.
        /// </summary>
        private Vector2 PositionButtonForCurrentLevel(int numLevel) {
            float x = _sizeLevelButtonX / 2 + (_sizeLevelButtonX + _spacingX) * (numLevel - 1);
            return new Vector2(-x, _scrollContent.anchoredPosition.y);
        }

        private void ScrollToCurrentLevel() {
            _numCurrentLevel = Global.CurrentLevel;
            _scrollContent.anchoredPosition = PositionButtonForCurrentLevel(_numCurrentLevel);
        }

        public void OnScrolling() {
            _scrollContent.anchoredPosition = new Vector2(Mathf.Clamp(_scrollContent.anchoredPosition.x, _clampScrollMin, _clampScrollMax),
                                                    _scrollContent.anchoredPosition.y);
        }

        public void StopScrolling() {
            // Only a position closer than 1000 units can win. If none is, _numCurrentLevel keeps
            // its previous value.
            float minDistance = 1000;
                              
            

            for (int i = 0; i < _levelPositions.Count; i++) {

                
                Vector2 direction = _levelPositions[i] - _scrollContent.anchoredPosition; 
                float distance = direction.magnitude;
                if(distance < minDistance) {
                    minDistance = distance;
                    _numCurrentLevel = i + 1;
                }
            }

            // The state is read before the tween, and the completion callback uses this copy.
            int stateLevel = LevelController.Instance.LevelsStates[_numCurrentLevel - 1].State;

            // Moves the content to the nearest level over 0.5 s. Selection, play-button state and
            // frame colour are applied only when the tween finishes.
            LeanTween.move(_scrollContent, _levelPositions[_numCurrentLevel - 1], 0.5f).setOnComplete(() => {
                OnLevelClick(_numCurrentLevel);
                _lobbyPanelView.SetPlayButtonActive(stateLevel != (int)StateLevel.PassLevel);
                _frameSelect.color = stateLevel == (int)StateLevel.PassLevel ? Color.gray : Color.green;
            });
        }

        /// <summary>
        /// Makes the clicked level current globally and resets the prefab pool. It then
        /// re-highlights through LevelInfoUpdate.
        /// </summary>
        private void OnLevelClick(int num) {
            
            SoundManager.Instance.PlaySound("Button", 1f);
            
            Global.CurrentLevel = num;
            PrefabPoolingSystem.Reset();
            LevelInfoUpdate();
        }


        /// <summary>
        /// With the flag set, picks the first PassedButUncompleted level, or else the last entry in
        /// LevelsStates. This path leaves the frames alone. Without the flag, it reads
        /// Global.CurrentLevel and highlights it.
        /// </summary>
        private void LevelInfoUpdate(bool isOnEnableOpen = false) {
            if (isOnEnableOpen) {
                var levelStates = LevelController.Instance.LevelsStates;
                var firstLevelUncomplete = 
                    levelStates.FirstOrDefault(l => l.State == (int) StateLevel.PassedButUncompleted);

                if (firstLevelUncomplete != null) {

                    _numCurrentLevel = firstLevelUncomplete.NumLevel;
                    Global.CurrentLevel = _numCurrentLevel;
                    return;
                }

                var lastLevel = LevelController.Instance.LevelsStates[levelStates.Count - 1];
                _numCurrentLevel = lastLevel.NumLevel;
                Global.CurrentLevel = _numCurrentLevel;

                return;
            }

            _numCurrentLevel = Global.CurrentLevel;
            OnClickLevel(_numCurrentLevel);
        }

        private void OnPlayClick() {
            SoundManager.Instance.PlaySound("Button", 1f);
            // Loading waits for the length of the button sound, so the click is heard before the
            // scene changes.
            Invoke("LoadLevel", SoundManager.Instance.GetSoundLength("Button"));
        }

        private void LoadLevel() {
            SoundManager.Instance.StopSound();
            // The level's Location is used as the scene build index.
            int locationLevel = _levels[_numCurrentLevel - 1].Location;
            PrefabPoolingSystem.Reset();
            SceneManager.LoadScene(locationLevel);
        }
    }
}
