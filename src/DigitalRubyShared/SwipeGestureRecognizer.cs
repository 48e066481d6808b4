namespace DigitalRubyShared
{
    /// <summary>
    /// Swipe direction
    /// </summary>
    public enum SwipeGestureRecognizerDirection
    {
        /// <summary>
        /// This order differs from FingersDPadItem, so casting values between the two enums gives
        /// the wrong direction.
        /// </summary>
        Left,
        Right,
        Down,
        Up,
        Any
    }

    /// <summary>
    /// How the swipe gesture ends
    /// </summary>
    public enum SwipeGestureRecognizerEndMode
    {
        EndImmediately,
        EndContinusously,
        EndWhenTouchEnds
    }
}
