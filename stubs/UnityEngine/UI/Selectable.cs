// Stand-in for UnityEngine.UI's controls: Button, Toggle, Dropdown, Slider, Scrollbar; they hold their values and raise their events as Unity does.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        public bool interactable { get; set; } = true;
    }

    public class Button : Selectable
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }

    public class Toggle : Selectable
    {
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }

        public ToggleEvent onValueChanged = new ToggleEvent();

        bool m_isOn;

        public bool isOn
        {
            get { return m_isOn; }
            set
            {
                if (m_isOn == value) return;
                m_isOn = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class Dropdown : Selectable
    {
        [Serializable] public class DropdownEvent : UnityEvent<int> { }

        [Serializable]
        public class OptionData
        {
            public string text { get; set; }
        }

        public DropdownEvent onValueChanged = new DropdownEvent();

        List<OptionData> m_options = new List<OptionData>();
        Text m_captionText;
        int m_value;

        public List<OptionData> options
        {
            get { return m_options; }
            set { m_options = value; RefreshShownValue(); }
        }

        /// <summary>The label showing the chosen option, a child as in Unity's default dropdown.</summary>
        public Text captionText
        {
            // Unlike Unity, where captionText stays null until it is assigned, reading it here
            // first creates a Label child holding a Text.
            get
            {
                if (m_captionText == null)
                {
                    var label = new GameObject("Label");
                    label.transform.SetParent(transform, false);
                    m_captionText = label.AddComponent<Text>();
                }
                return m_captionText;
            }
            set { m_captionText = value; }
        }

        /// <summary>Unchanged while there are no options; otherwise clamped to them, shown, and reported when it changes.</summary>
        public int value
        {
            get { return m_value; }
            set
            {
                if (value == m_value || m_options.Count == 0) return;
                m_value = Mathf.Clamp(value, 0, m_options.Count - 1);
                RefreshShownValue();
                onValueChanged.Invoke(m_value);
            }
        }

        public void RefreshShownValue()
        {
            captionText.text = m_options.Count > 0 ? m_options[Mathf.Clamp(m_value, 0, m_options.Count - 1)].text : "";
        }

        public void ClearOptions()
        {
            m_options.Clear();
            m_value = 0;
            RefreshShownValue();
        }
    }

    public class Slider : Selectable
    {
        [Serializable] public class SliderEvent : UnityEvent<float> { }

        public SliderEvent onValueChanged = new SliderEvent();

        /// <summary>
        /// Changing the range leaves value as it is; Unity re-clamps value, and may fire
        /// onValueChanged, when minValue or maxValue changes.
        /// </summary>
        public float minValue { get; set; } = 0f;
        public float maxValue { get; set; } = 1f;

        float m_value;

        /// <summary>Clamped to the range; reported when it changes.</summary>
        public float value
        {
            get { return m_value; }
            set
            {
                float v = Mathf.Clamp(value, minValue, maxValue);
                if (v == m_value) return;
                m_value = v;
                onValueChanged.Invoke(v);
            }
        }
    }

    public class Scrollbar : Selectable
    {
        float m_value;

        public float value
        {
            get { return m_value; }
            // No onValueChanged is raised here, whereas Unity's Scrollbar fires one when the value
            // changes.
            set { m_value = Mathf.Clamp01(value); }
        }
    }
}
