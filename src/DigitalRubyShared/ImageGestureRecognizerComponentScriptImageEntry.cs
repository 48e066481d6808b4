namespace DigitalRubyShared
{
    using UnityEngine;

    /// <summary>
    /// An image entry for the image gesture recognizer component
    /// </summary>
    [System.Serializable]
    public struct ImageGestureRecognizerComponentScriptImageEntry
    {
        [Tooltip("Key")]
        public string Key;

        /// <summary>
        /// TextArea shows between one and eight lines of the list before scrolling.
        /// </summary>
        [TextArea(1, 8)]
        [Tooltip("Comma separated list of hex format ulong for each row, separated by newlines.")]
        public string Images;

        /// <summary>
        /// Range only limits the inspector slider to 0 to 0.5; code can still assign any value.
        /// </summary>
        [Tooltip("Score padding, makes it easier to match")]
        [Range(0.0f, 0.5f)]
        public float ScorePadding;
    }
}
