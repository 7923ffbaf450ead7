/*
 * Drives the end-of-level window. ShowWindow takes the outcome and the gold collected; on a win it
 * grades stars from GameManager's two flags, records them through LevelController and lets
 * SetWinWindow set star sprites, gold and a random item drop while adding those rewards to Global
 * amounts. On a loss every star is off, rewards hide and the replay button takes the next button's
 * place. The three buttons restore Time.timeScale to 1, then load the menu scene, reload the
 * active scene or load the following level.
 */
using DefaultNamespace;
using Player;
using System.Text;
using UnityEngine.U2D;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace Ui
{
    public class EndLevelWindowView : MonoBehaviour
    {
        [SerializeField] private LevelsDatabase _levelsDatabase;

        [SerializeField] private Button _menuButton;
        [SerializeField] private Button _replayButton;
        [SerializeField] private Button _nextButton;
        [SerializeField] private Text _loseWinText;
        [SerializeField] private TextMeshProUGUI _titleText;
        [SerializeField] private Image[] _starsImage;
        [SerializeField] private SpriteAtlas _spriteAtlas;
        [SerializeField] private GameObject[] _rewards;
        [SerializeField] private Text[] _rewardsText;

        private int _goldInLevel;
        private RectTransform _replayButtonRect;
        private RectTransform _nextButtonRect;
        private Vector2 _startPosReplayButton;
        private Vector2 _currentPosReplayButton;
        private Animator _animator;

        private void Awake()
        {
            _replayButtonRect = _replayButton.GetComponent<RectTransform>();
            _nextButtonRect = _nextButton.GetComponent<RectTransform>();
            // The replay button's starting position is captured once so a win can put it back
            // after a loss has moved it.
            _currentPosReplayButton = _replayButtonRect.anchoredPosition;
            _startPosReplayButton = _currentPosReplayButton;
            _animator = GetComponent<Animator>();
        }

        private void Start()
        {
            _menuButton.onClick.AddListener(OnMenu);
            _replayButton.onClick.AddListener(OnReplay);
            _nextButton.onClick.AddListener(OnNext);
        }

        private void OnMenu()
        {
            SoundManager.Instance.PlaySound("Button");
            Time.timeScale = 1;
            SoundManager.Instance.StopSound();
            // Build index 0 is loaded as the menu.
            SceneManager.LoadScene(0);
        }

        private void OnReplay()
        {
            SoundManager.Instance.PlaySound("Button");

            // Called before the reload here and in OnNext, but not when returning to the menu.
            PrefabPoolingSystem.Reset();
            Time.timeScale = 1;
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
        }

        private void OnNext()
        {
            SoundManager.Instance.PlaySound("Button");

            PrefabPoolingSystem.Reset();
            Time.timeScale = 1;

            Global.CurrentLevel++;
            Debug.Log("Global.CurrentLevel = " + Global.CurrentLevel);
            // Database keys are "Level" plus the number, so finishing level 3 loads the Location
            // of "Level4".
            SceneManager.LoadScene(_levelsDatabase.Get("Level" + Global.CurrentLevel).Location);
        }

        private void StopMusic()
        {
            SoundManager.Instance.StopSound();
        }

        public void PlayStarSound()
        {
            SoundManager.Instance.PlaySound("StarEndLevel");
        }

        public void ShowWindow(bool win, int goldInLevel)
        {
            // Unscaled time keeps the window animating even if Time.timeScale is not 1 when it
            // opens.
            _animator.updateMode = AnimatorUpdateMode.UnscaledTime;
            _titleText.text = "Level " + Global.CurrentLevel;
            _goldInLevel = goldInLevel;

            if (win)
            {
                SoundManager.Instance.PlaySound("WinLevel");

                // The three tests are mutually exclusive: neither flag gives 3 stars, exactly one
                // (XOR) gives 2, both give 1, so exactly one grade is saved and shown.
                if (!GameManager.Instance.HeadshotLessThanNeeded && !GameManager.Instance.HealthLessThanNeeded)
                {
                    LevelController.Instance.SetCurrentLevelDone(3);
                    SetWinWindow(3);
                }

                if (GameManager.Instance.HeadshotLessThanNeeded ^ GameManager.Instance.HealthLessThanNeeded)
                {
                    LevelController.Instance.SetCurrentLevelDone(2);
                    SetWinWindow(2);
                }

                if (GameManager.Instance.HeadshotLessThanNeeded && GameManager.Instance.HealthLessThanNeeded)
                {
                    LevelController.Instance.SetCurrentLevelDone();
                    SetWinWindow();
                }
            }
            else
            {
                SoundManager.Instance.PlaySound("GameOver");
                SetLoseWindows();
            }
        }

        /// <summary>
        /// Any stars value other than 2 or 3 takes the one-star branch.
        /// </summary>
        private void SetWinWindow(int stars = 1)
        {
            var currentLevel = _levelsDatabase.Get("Level" + Global.CurrentLevel);
            var drop = currentLevel.Drop;

            _rewards[0].SetActive(true);

            // Random.Range(0, 100) yields 0 to 99, so a ChanceDrop of 30 succeeds 30% of the time,
            // and one roll decides all drop items together.
            if (Random.Range(0, 100) < currentLevel.ChanceDrop)
            {
                for (int i = 0; i < drop.Length; i++)
                {
                    // Slot 0 holds gold, so drop item i uses slot i+1, and _rewards and
                    // _rewardsText need at least Drop.Length + 1 entries.
                    _rewards[i + 1].SetActive(true);
                    _rewards[i + 1].GetComponent<Image>().sprite = _spriteAtlas.GetSprite(currentLevel.Drop[i]);
                    // Each CountDrop entry is "min-max", e.g. "2-5" gives 2 to 5 inclusive because
                    // the integer Random.Range excludes its upper bound, hence the +1.
                    var minCount = int.Parse(currentLevel.CountDrop[i].Split('-')[0]);
                    var maxCount = int.Parse(currentLevel.CountDrop[i].Split('-')[1]);
                    var count = Random.Range(minCount, maxCount + 1);
                    _rewardsText[i + 1].text = count.ToString();
                    // Any item not named "Health" is added to PowerAmount.
                    if (currentLevel.Drop[i] == "Health")
                    {
                        Global.AidKitAmount += count;
                    }
                    else
                    {
                        Global.PowerAmount += count;
                    }
                }
            }
            else
            {
                // On a failed roll only the item slots hide; gold in slot 0 stays shown.
                for (int i = 1; i < _rewards.Length; i++)
                {
                    _rewards[i].SetActive(false);
                }
            }

            _loseWinText.text = "VICTORY";
            _nextButton.gameObject.SetActive(true);
            _replayButtonRect.anchoredPosition = _startPosReplayButton;

            // GoldStar[0] is paid on every win, and the displayed total also includes
            // _goldInLevel, which is not added to Global.GoldAmount here. With 50 level gold,
            // GoldStar {10, 20, 30} and two stars with the health flag set, the text shows 90 and
            // GoldAmount grows by 40.
            switch (stars)
            {
                case 2:
                    // Assumes three star images: the first two lit and index 2 off.
                    for (int i = 0; i < _starsImage.Length - 1; i++)
                    {
                        _starsImage[i].sprite = _spriteAtlas.GetSprite("star on");
                    }

                    _starsImage[2].sprite = _spriteAtlas.GetSprite("star off");

                    if (GameManager.Instance.HeadshotLessThanNeeded)
                    {
                        _rewardsText[0].text =
                            (_goldInLevel + currentLevel.GoldStar[0] + currentLevel.GoldStar[1]).ToString();

                        Global.GoldAmount += currentLevel.GoldStar[0] + currentLevel.GoldStar[1];
                    }

                    if (GameManager.Instance.HealthLessThanNeeded)
                    {
                        _rewardsText[0].text =
                            (_goldInLevel + currentLevel.GoldStar[0] + currentLevel.GoldStar[2]).ToString();

                        Global.GoldAmount += currentLevel.GoldStar[0] + currentLevel.GoldStar[2];
                    }

                    break;
                case 3:
                    for (int i = 0; i < _starsImage.Length; i++)
                    {
                        _starsImage[i].sprite = _spriteAtlas.GetSprite("star on");
                    }

                    _rewardsText[0].text = (_goldInLevel + currentLevel.GoldStar[0] + currentLevel.GoldStar[1] +
                                            currentLevel.GoldStar[2]).ToString();

                    Global.GoldAmount += currentLevel.GoldStar[0] + currentLevel.GoldStar[1] +
                                         currentLevel.GoldStar[2];

                    break;
                default:
                    _starsImage[0].sprite = _spriteAtlas.GetSprite("star on");
                    for (int i = 1; i < _starsImage.Length; i++)
                    {
                        _starsImage[i].sprite = _spriteAtlas.GetSprite("star off");
                    }

                    _rewardsText[0].text = (_goldInLevel + currentLevel.GoldStar[0]).ToString();

                    Global.GoldAmount += currentLevel.GoldStar[0];

                    break;
            }

            StringBuilder str = new StringBuilder();
            str.Clear();

            var playerHealth = PlayerHealthController.Instance.PlayerHealth;
            var currentHealth = playerHealth.Health;
            var targetIntegrity = (float) playerHealth.MinHealth / currentHealth;
        }

        private void SetLoseWindows()
        {
            _loseWinText.text = "YOU LOSE";
            for (int i = 0; i < _starsImage.Length; i++)
            {
                _starsImage[i].sprite = _spriteAtlas.GetSprite("star off");
            }

            // Unity's object bool check is true while the next button's RectTransform still
            // exists.
            if (_nextButtonRect)
            {
                _replayButtonRect.anchoredPosition = _nextButtonRect.anchoredPosition;
                _nextButton.gameObject.SetActive(false);
            }

            for (int i = 0; i < _rewards.Length; i++)
            {
                _rewards[i].SetActive(false);
            }
        }
    }
}
