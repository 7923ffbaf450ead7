/*
 * A card for one level in a scrolling selection list. SetInfo stores the scroll content, layout
 * sizes and scroll bounds, derives horizontal offsets from the level number, then sets stars,
 * status text, text colour and backgrounds from the saved state. States 0, 20 and 30 give one, two
 * and three lit stars with "COMPLETE", and PassedButUncompleted gives "OPENED" with none lit. Any
 * other value, including the default for an unsaved level, shows "LOCKED" with a locked
 * background.
 */
using TMPro;
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;

namespace Ui
{
    public class LevelInfoView : MonoBehaviour
    {
        [SerializeField] private TextMeshProUGUI _levelText;
        [SerializeField] private TextMeshProUGUI _levelName;
        [SerializeField] private Text _lockText;
        /// <summary>
        /// Index 0 colours opened text, 1 complete and 2 locked, so three entries are needed.
        /// </summary>
        [SerializeField] private Color[] _textColors;
        [SerializeField] private Image _backState;
        /// <summary>
        /// Indices 0 to 2 are used directly in SetInfo, so at least three images are needed.
        /// </summary>
        [SerializeField] private Image[] _starsImages;
        [SerializeField] private Image _backgroundImage;
        [SerializeField] private Image _frameSelectedImage;

        public Image FrameSelectedImage
        {
            get => _frameSelectedImage;
            set => _frameSelectedImage = value;
        }

        private RectTransform _scrollContent;
        private RectTransform _buttonRect;

        private float _spacing;
        private float _sizeButton;
        private float _zeroPositionX;
        private float _nextPositionX;
        private float _deltaPos;

        private float _scrollMin;
        private float _scrollMax;

        private const float RotationAngle = -45f;

        public Button _levelButton;

        public void SetInfo(int state, SpriteAtlas starsAtlas, int numLevel, RectTransform scrollContent,
            float sizeButton, float spacing, float scrollMin, float scrollMax, string nameLevel)
        {
            _scrollContent = scrollContent;
            _spacing = spacing;
            _sizeButton = sizeButton;

            // Must follow the assignments of _sizeButton and _spacing, which SetPositions reads.
            SetPositions(numLevel);

            _buttonRect = GetComponent<RectTransform>();

            _scrollMin = scrollMin;
            _scrollMax = scrollMax;

            _levelName.text = nameLevel;

            switch (state)
            {
                case 0:
                    _starsImages[0].sprite = starsAtlas.GetSprite("star on");
                    _starsImages[1].sprite = starsAtlas.GetSprite("star off");
                    _starsImages[2].sprite = starsAtlas.GetSprite("star off");
                    _lockText.text = "COMPLETE";
                    _lockText.color = _textColors[1];
                    _backState.sprite = starsAtlas.GetSprite("Back Complete");
                    break;
                case (int) StateLevel.PassedButUncompleted:
                    for (int i = 0; i < _starsImages.Length; i++)
                    {
                        _starsImages[i].sprite = starsAtlas.GetSprite("star off");
                    }

                    _lockText.text = "OPENED";
                    _lockText.color = _textColors[0];
                    _backState.sprite = starsAtlas.GetSprite("Back Complete");
                    break;
                case 20:
                    _starsImages[0].sprite = starsAtlas.GetSprite("star on");
                    _starsImages[1].sprite = starsAtlas.GetSprite("star on");
                    _starsImages[2].sprite = starsAtlas.GetSprite("star off");
                    _lockText.text = "COMPLETE";
                    _lockText.color = _textColors[1];
                    _backState.sprite = starsAtlas.GetSprite("Back Complete");
                    break;
                case 30:
                    for (int i = 0; i < _starsImages.Length; i++)
                    {
                        _starsImages[i].sprite = starsAtlas.GetSprite("star on");
                    }

                    _lockText.text = "COMPLETE";
                    _lockText.color = _textColors[1];
                    _backState.sprite = starsAtlas.GetSprite("Back Complete");
                    break;
                default:
                    for (int i = 0; i < _starsImages.Length; i++)
                    {
                        _starsImages[i].sprite = starsAtlas.GetSprite("star off");
                    }

                    _lockText.text = "LOCKED";
                    _lockText.color = _textColors[2];
                    _backState.sprite = starsAtlas.GetSprite("Back Locked");
                    break;
            }

            _levelText.text = numLevel.ToString();
            // Each level's background sprite is named "Level_" plus its number, e.g. "Level_7".
            _backgroundImage.sprite = starsAtlas.GetSprite("Level_" + numLevel);
        }

        private void SetPositions(int numLevel)
        {
            // With sizeButton 200 and spacing 20, level 3 gives a zero position of -100 - 220*2 =
            // -540 and a next position of -100 - 220*5 = -1200, so the delta is -660, three button
            // steps.
            _zeroPositionX = (_sizeButton / 2 * -1f) - ((_sizeButton + _spacing) * (numLevel - 1));
            _nextPositionX = (_sizeButton / 2 * -1f) - ((_sizeButton + _spacing) * (numLevel + 2));
            _deltaPos = _nextPositionX - _zeroPositionX;
        }
    }
}
