// Stand-in for Fingers' FingersJoystickScript: the joystick's image and its callback; no touch input is read.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DigitalRubyShared
{
    public class FingersJoystickScript : MonoBehaviour
    {
        public Image JoystickImage;

        /// <summary>Called with the joystick's direction while it is moved.</summary>
        public Action<FingersJoystickScript, Vector2> JoystickExecuted;

        Vector3 m_startCenter;

        void Awake()
        {
            m_startCenter = JoystickImage.transform.localPosition;
        }

        /// <summary>Puts the joystick image back at the centre it started from.</summary>
        public void ResetImage()
        {
            JoystickImage.transform.localPosition = m_startCenter;
        }
    }
}
