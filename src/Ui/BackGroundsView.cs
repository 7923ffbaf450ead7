/*
 * Runs an endless background slideshow in which every slideTime seconds firstImage's colour is
 * tweened to transparent or back to opaque over changeSlideTime. When each tween finishes, the
 * next sprite from backSprites, wrapping to index zero, goes to the first image after it fades out
 * and to the second image after the first fades back in.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Ui
{
    public class BackGroundsView : MonoBehaviour
    {
        [SerializeField] private float slideTime = 5f;
        [SerializeField] private float changeSlideTime = 1.5f;
        [SerializeField] private Image firstImage;
        [SerializeField] private Image secondImage;
        [SerializeField] private Sprite[] backSprites;

        private int _countImage = 0;
        private bool _isFade;

        private Color _fade = new Color(1f, 1f, 1f, 0f);
        private Color _normal = new Color(1f, 1f, 1f, 1f);

        void Start()
        {
            // Needs at least two sprites; _countImage is left at 1, the index already shown on
            // secondImage.
            firstImage.sprite = backSprites[_countImage];
            _countImage++;
            secondImage.sprite = backSprites[_countImage];

            StartCoroutine(SlideShow());
        }

        private IEnumerator SlideShow()
        {
            yield return new WaitForSeconds(slideTime);

            // _isFade says which way the next tween runs, and each completion callback flips it.
            if (!_isFade)
            {
                LeanTween.color(firstImage.rectTransform, _fade, changeSlideTime)
                    .setOnComplete(() =>
                    {
                        _countImage++;
                        if (_countImage >= backSprites.Length)
                        {
                            _countImage = 0;
                        }

                        firstImage.sprite = backSprites[_countImage];
                        _isFade = true;
                    });
            }
            else
            {
                LeanTween.color(firstImage.rectTransform, _normal, changeSlideTime)
                    .setOnComplete(() =>
                    {
                        _countImage++;
                        if (_countImage >= backSprites.Length)
                        {
                            _countImage = 0;
                        }

                        secondImage.sprite = backSprites[_countImage];
                        _isFade = false;
                    });
            }

            // The coroutine restarts itself instead of looping, and the next wait begins as soon
            // as the tween is launched, not when it completes.
            StartCoroutine(SlideShow());
        }
    }
}
