// Stand-in for the Unity engine (UnityEngine.UI): UI components as plain holders of their values; nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        [field: SerializeField] public virtual Color color { get; set; } = Color.white;
        public RectTransform rectTransform => transform as RectTransform;
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        [SerializeField] private string m_Text = "";

        public virtual string text
        {
            get => m_Text;
            set => m_Text = value ?? "";
        }
    }

    public class Image : MaskableGraphic
    {
        [field: SerializeField] public Sprite sprite { get; set; }
        [SerializeField] private float m_FillAmount = 1f;

        public float fillAmount
        {
            get => m_FillAmount;
            set => m_FillAmount = Mathf.Clamp01(value);
        }
    }

    public class Selectable : UIBehaviour
    {
        [field: SerializeField] public bool interactable { get; set; } = true;
        [SerializeField] private Graphic m_TargetGraphic;

        public Image image
        {
            get => m_TargetGraphic as Image;
            set => m_TargetGraphic = value;
        }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        [SerializeField] private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get => m_OnClick;
            set => m_OnClick = value;
        }

        // A click reaches the listeners only while the button is active and interactable (as on screen).
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (IsActive() && interactable) m_OnClick.Invoke();
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        [SerializeField] private bool m_IsOn;

        public bool isOn
        {
            get => m_IsOn;
            set => m_IsOn = value;
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            // Only isOn flips here: there is no onValueChanged event and no toggle group, whereas
            // Unity's Toggle also notifies listeners and its group.
            if (IsActive() && interactable) isOn = !isOn;
        }
    }

    public class Scrollbar : Selectable
    {
        [SerializeField] private float m_Value;

        public float value
        {
            get => m_Value;
            set => m_Value = Mathf.Clamp01(value);
        }
    }

    public class ScrollRect : UIBehaviour
    {
        [field: SerializeField] public RectTransform content { get; set; }
        [field: SerializeField] public bool vertical { get; set; } = true;
    }

    public class InputField : Selectable
    {
        [SerializeField] private string m_Text = "";

        public string text
        {
            get => m_Text;
            set => m_Text = value ?? "";
        }
    }

    public class Dropdown : Selectable
    {
        [Serializable]
        public class OptionData
        {
            [SerializeField] private string m_Text;

            public OptionData() { }
            public OptionData(string text) { m_Text = text; }

            public string text { get => m_Text; set => m_Text = value; }
        }

        [SerializeField] private List<OptionData> m_Options = new List<OptionData>();
        [SerializeField] private int m_Value;
        [field: SerializeField] public Text captionText { get; set; }

        public List<OptionData> options
        {
            get => m_Options;
            set { m_Options = value; ShowValue(); }
        }

        // The caption follows the chosen option.
        public int value
        {
            get => m_Value;
            set
            {
                // With no options the value becomes 0 here, whereas Unity's Dropdown keeps the old
                // value while playing. This stub also raises no onValueChanged, which Unity's
                // does.
                m_Value = m_Options.Count == 0 ? 0 : Mathf.Clamp(value, 0, m_Options.Count - 1);
                ShowValue();
            }
        }

        private void ShowValue()
        {
            if (captionText != null) captionText.text = m_Value < m_Options.Count ? m_Options[m_Value].text : "";
        }
    }
}
