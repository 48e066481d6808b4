namespace DigitalRubyShared
{
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// Gesture recognizer state
    /// </summary>
    public enum GestureRecognizerState
    {
        /// <summary>
        /// The possible state of a recognizer indicates that a gesture is not being recognized .
        /// It may have received some touches but hasn't yet moved enough to be considered a pan gesture .
        /// </summary>
        Possible = 0x1,

        /// <summary>
        /// Began with no touches up
        /// </summary>
        Began = 0x2,

        /// <summary>
        /// Began with touches up
        /// </summary>
        Executing = 0x4,

        /// <summary>
        /// Ended with no touches up
        /// </summary>
        Ended = 0x8,

        /// <summary>
        /// Ended with touches up
        /// </summary>
        EndPending = 0x10,

        /// <summary>
        /// Failed
        /// </summary>
        Failed = 0x20,
    }

    /// <summary>
    /// Called when a gesture recognizer changes state
    /// </summary>
    public delegate void GestureRecognizerStateUpdatedDelegate(GestureRecognizer gesture);

    /// <summary>
    /// Called when a gesture recognizer is updated with touches
    /// </summary>
    public delegate void GestureRecognizerUpdated(GestureRecognizer gesture, ICollection<GestureTouch> touches);
}
