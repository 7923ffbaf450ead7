// Stand-in for UnityEngine.UI: graphics that keep what they would draw, and controls whose events
// the console device fires (a button's click only when it is active, enabled and interactable).
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : MonoBehaviour
    {
        [field: SerializeField] public Color color { get; set; } = Color.white;

        public RectTransform rectTransform => transform as RectTransform;

        /// <summary>
        /// What the screen shows of it, for the console device; null when nothing.
        /// </summary>
        internal abstract string Shown { get; }
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1;

        internal override string Shown => !sprite || fillAmount <= 0 ? null
            : "[" + sprite.name + (fillAmount < 1 ? " " + Mathf.RoundToInt(fillAmount * 100) + "%" : "") + "]";
    }

    public class Text : Graphic
    {
        public string text = "";

        internal override string Shown => string.IsNullOrEmpty(text) ? null : "\"" + text + "\"";
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent : UnityEvent
        {
        }
    }

    /// <summary>
    /// A click turns it over, but one of a group stays on. Turning it on turns the others of its
    /// group off first; each change fires onValueChanged. Its graphic (the check mark) shows while
    /// it is on.
    /// </summary>
    public class Toggle : Selectable, IPointerClickHandler
    {
        public Graphic graphic;
        public ToggleGroup group;
        [SerializeField] private bool m_IsOn;
        public ToggleEvent onValueChanged = new ToggleEvent();

        public bool isOn
        {
            get => m_IsOn;
            set
            {
                if (graphic) graphic.enabled = value;
                if (value == m_IsOn) return;
                m_IsOn = value;
                if (value && group)
                {
                    foreach (var other in group.GetComponentsInChildren<Toggle>(true).Where(t => t != this && t.group == group))
                        other.isOn = false;
                }

                onValueChanged.Invoke(value);
            }
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (interactable && !(isOn && group)) isOn = !isOn;
        }

        public class ToggleEvent : UnityEvent<bool>
        {
        }
    }

    /// <summary>
    /// Holds the toggles under it that name it as their group.
    /// </summary>
    public class ToggleGroup : MonoBehaviour
    {
    }

    public class Slider : Selectable
    {
        public float minValue;
        public float maxValue = 1;
        [SerializeField] private float m_Value;
        public SliderEvent onValueChanged = new SliderEvent();

        /// <summary>
        /// Kept between minValue and maxValue; a change fires onValueChanged.
        /// </summary>
        public float value
        {
            get => m_Value;
            set
            {
                var clamped = Mathf.Clamp(value, minValue, maxValue);
                if (clamped == m_Value) return;
                m_Value = clamped;
                onValueChanged.Invoke(clamped);
            }
        }

        public class SliderEvent : UnityEvent<float>
        {
        }
    }

    public class InputField : Selectable
    {
        public Text textComponent;
        [SerializeField] private string m_Text = "";

        /// <summary>
        /// Shown by its text component.
        /// </summary>
        public string text
        {
            get => m_Text;
            set
            {
                m_Text = value;
                if (textComponent) textComponent.text = value;
            }
        }

        public SubmitEvent onEndEdit = new SubmitEvent();

        public class SubmitEvent : UnityEvent<string>
        {
        }
    }

    public class ScrollRect : MonoBehaviour
    {
        public RectTransform content;
        public float verticalNormalizedPosition = 1;
        public ScrollRectEvent onValueChanged = new ScrollRectEvent();

        public class ScrollRectEvent : UnityEvent<Vector2>
        {
        }
    }

    public class HorizontalLayoutGroup : MonoBehaviour
    {
        public float spacing;
    }

    /// <summary>
    /// Stacks the active children from the top, each by its height and the spacing, and makes the
    /// object as tall as the stack, when it is enabled and on each frame.
    /// </summary>
    public class VerticalLayoutGroup : MonoBehaviour
    {
        public float spacing;

        private void OnEnable() => Update();

        private void Update()
        {
            var rect = (RectTransform) transform;
            var top = 0f;
            foreach (var child in rect.children.OfType<RectTransform>().Where(c => c.gameObject.activeSelf))
            {
                child.anchoredPosition = new Vector2(child.anchoredPosition.x, -top - child.sizeDelta.y / 2);
                top += child.sizeDelta.y + spacing;
            }

            rect.sizeDelta = new Vector2(rect.sizeDelta.x, top > 0 ? top - spacing : 0);
        }
    }
}
