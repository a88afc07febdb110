// Stand-in for Unity's UnityEngine.UI controls: Selectable, Button, Toggle, Slider, InputField, ScrollRect (a click is sent with StandIn.Click).
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class Selectable : UIBehaviour
    {
        [SerializeField] private bool m_Interactable = true;
        [SerializeField] private Graphic m_TargetGraphic;

        public bool interactable
        {
            get { return m_Interactable; }
            // Only stores the flag; Unity's setter also runs the state transition, cross-fading
            // targetGraphic's colour, and deselects the object when it becomes non-interactable.
            set { m_Interactable = value; }
        }

        public Graphic targetGraphic
        {
            get { return m_TargetGraphic; }
            set { m_TargetGraphic = value; }
        }

        public Image image
        {
            get { return m_TargetGraphic as Image; }
            set { m_TargetGraphic = value; }
        }

        internal bool Clickable
        {
            get { return isActiveAndEnabled && m_Interactable; }
        }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        [SerializeField] private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get { return m_OnClick; }
            set { m_OnClick = value; }
        }

        /// <summary>
        /// Ignores eventData, so any pointer button clicks; Unity reacts only to the left button
        /// and also honours interactable on parent CanvasGroups.
        /// </summary>
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (Clickable)
            {
                m_OnClick.Invoke();
            }
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        [SerializeField] private bool m_IsOn;

        public ToggleEvent onValueChanged = new ToggleEvent();

        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                if (m_IsOn != value)
                {
                    m_IsOn = value;
                    onValueChanged.Invoke(value);
                }
            }
        }

        /// <summary>
        /// As with Button, any pointer button toggles, and no ToggleGroup is told of the change.
        /// </summary>
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (Clickable)
            {
                isOn = !isOn;
            }
        }
    }

    public class Slider : Selectable
    {
        [Serializable]
        public class SliderEvent : UnityEvent<float>
        {
        }

        [SerializeField] private float m_MinValue;
        [SerializeField] private float m_MaxValue = 1f;
        [SerializeField] private float m_Value;

        public SliderEvent onValueChanged = new SliderEvent();

        public float minValue
        {
            get { return m_MinValue; }
            set { m_MinValue = value; this.value = m_Value; }
        }

        public float maxValue
        {
            get { return m_MaxValue; }
            set { m_MaxValue = value; this.value = m_Value; }
        }

        // Clamped to [minValue, maxValue]; a change is sent to onValueChanged.
        public float value
        {
            get { return m_Value; }
            set
            {
                // Unity's Slider can also round to whole numbers through wholeNumbers, which this
                // stub does not have.
                float v = Mathf.Clamp(value, Mathf.Min(m_MinValue, m_MaxValue), Mathf.Max(m_MinValue, m_MaxValue));
                if (v != m_Value)
                {
                    m_Value = v;
                    onValueChanged.Invoke(v);
                }
            }
        }
    }

    public class InputField : Selectable
    {
        // Returns the character to add, or '\0' to drop it.
        public delegate char OnValidateInput(string text, int charIndex, char addedChar);

        [Serializable]
        public class OnChangeEvent : UnityEvent<string>
        {
        }

        [SerializeField] private string m_Text = "";
        [SerializeField] private int m_CharacterLimit;

        public OnChangeEvent onValueChanged = new OnChangeEvent();
        public OnValidateInput onValidateInput;

        // 0 means no limit.
        public int characterLimit
        {
            get { return m_CharacterLimit; }
            set { m_CharacterLimit = value < 0 ? 0 : value; text = m_Text; }
        }

        // Each character goes through onValidateInput, up to characterLimit; a change is sent to onValueChanged.
        public string text
        {
            get { return m_Text; }
            set
            {
                string input = value ?? "";
                string v = "";
                foreach (char c in input)
                {
                    if (m_CharacterLimit > 0 && v.Length >= m_CharacterLimit)
                    {
                        break;
                    }
                    char kept = onValidateInput == null ? c : onValidateInput(v, v.Length, c);
                    if (kept != '\0')
                    {
                        v += kept;
                    }
                }
                if (v != m_Text)
                {
                    m_Text = v;
                    onValueChanged.Invoke(v);
                }
            }
        }
    }

    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : UIBehaviour
    {
        [SerializeField] private bool m_Horizontal = true;
        [SerializeField] private bool m_Vertical = true;

        public bool horizontal
        {
            get { return m_Horizontal; }
            set { m_Horizontal = value; }
        }

        public bool vertical
        {
            get { return m_Vertical; }
            set { m_Vertical = value; }
        }

        // Nothing scrolls by inertia here, so there is no movement to stop.
        public void StopMovement()
        {
        }
    }
}
