// Stand-in for UnityEngine.UI.Text and InputField: components that hold the text the scripts set and read.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text { get; set; } = "";
    }

    public class InputField : MonoBehaviour
    {
        [Serializable] public class SubmitEvent : UnityEvent<string> { }

        public SubmitEvent onEndEdit = new SubmitEvent();

        public string text { get; set; } = "";
    }
}
