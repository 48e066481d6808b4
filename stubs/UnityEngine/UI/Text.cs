// Stand-in for UnityEngine.UI.Text and InputField: components that hold the text the scripts set and read.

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
        string m_text = "";

        public string text
        {
            get { return m_text; }
            set { m_text = value ?? ""; }
        }
    }
}
