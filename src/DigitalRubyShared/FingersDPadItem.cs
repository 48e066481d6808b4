namespace DigitalRubyShared
{
    /// <summary>
    /// Items of the directional pad
    /// </summary>
    public enum FingersDPadItem
    {
        /// <summary>
        /// The order runs clockwise from Up, with Center last.
        /// </summary>
        Up,
        Right,
        Down,
        Left,
        Center
    }
}
