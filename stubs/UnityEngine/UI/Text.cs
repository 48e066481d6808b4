// Stand-in for UnityEngine.UI.Text and InputField: components that hold the text the scripts set and read.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Text : MaskableGraphic
    {
        string m_text = "";

        public string text
        {
            get { return m_text; }
            set { m_text = value ?? ""; }
        }
    }

    public class InputField : Selectable
    {
        [Serializable] public class SubmitEvent : UnityEvent<string> { }

        [Serializable] public class OnChangeEvent : UnityEvent<string> { }

        public SubmitEvent onEndEdit = new SubmitEvent();

        public OnChangeEvent onValueChanged = new OnChangeEvent();

        string m_text = "";

        /// <summary>Reported to onValueChanged when it changes.</summary>
        public string text
        {
            get { return m_text; }
            set
            {
                value = value ?? "";
                if (m_text == value) return;
                m_text = value;
                onValueChanged.Invoke(value);
            }
        }
    }
}
