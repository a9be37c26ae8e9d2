using UnityEngine;

namespace BELVONO.Input
{
    /// <summary>
    ///     Represents the player's hand device.
    /// </summary>
    public class Hand : InputDevice
    {
        /// <summary>
        ///     The tip of the hand device for points.
        /// </summary>
        public Transform tip;

        /// <summary>
        ///     The hand's gestures.
        /// </summary>
        [SerializeField]
        private HandGestures gestures;

        /// <summary>
        ///     Whether or not the primary button is pressed.
        /// </summary>
        [System.NonSerialized]
        public bool primaryButton;
        /// <summary>
        ///     Whether or not the primary button was pressed in the last frame.
        /// </summary>
        [System.NonSerialized]
        public bool _primaryButton;
        /// <summary>
        ///     Whether or not the secondary button is pressed.
        /// </summary>
        [System.NonSerialized]
        public bool secondaryButton;
        /// <summary>
        ///     Whether or not the secondary button was pressed in the last frame.
        /// </summary>
        [System.NonSerialized]
        public bool _secondaryButton;

        /// <summary>
        ///     The time that additional button was pressed at.
        /// </summary>
        private float additionalButtonDownLastPress;

        /// <summary>
        ///     Whether or not the additional button is pressed.
        /// </summary>
        [System.NonSerialized]
        public bool additionalButton;
        /// <summary>
        ///     Whether or not the additional button was pressed in the last frame.
        /// </summary>
        [System.NonSerialized]
        public bool _additionalButton;
        /// <summary>
        ///     The hand's gestures.
        /// </summary>
        public HandGestures Gestures
        {
            get { return gestures; }
        }
        /// <summary>
        ///     Whether or not the primary button was released.
        /// </summary>
        public bool primaryButtonUp
        {
            // True only on the frame after UpdateButtons copied a pressed state that is now
            // released.
            get { return _primaryButton && !primaryButton; }
        }
        /// <summary>
        ///     Whether or not the primary button was pressed.
        /// </summary>
        public bool primaryButtonDown
        {
            // Edge detection relies on UpdateButtons running once per frame after the current
            // states are written.
            get { return !_primaryButton && primaryButton; }
        }
        /// <summary>
        ///     Whether or not the secondary button was released.
        /// </summary>
        public bool secondaryButtonUp
        {
            get { return _secondaryButton && !secondaryButton; }
        }
        /// <summary>
        ///     Whether or not the secondary button was pressed.
        /// </summary>
        public bool secondaryButtonDown
        {
            get { return !_secondaryButton && secondaryButton; }
        }
        /// <summary>
        ///     Whether or not the additional button was released.
        /// </summary>
        public bool additionalButtonUp
        {
            get { return _additionalButton && !additionalButton; }
        }
        /// <summary>
        ///     Whether or not the additional button was pressed.
        /// </summary>
        public bool additionalButtonDown
        {
            get { return !_additionalButton && additionalButton; }
        }
        /// <summary>
        ///     The amount of time the additional button was pressed.
        /// </summary>
        public float additionalButtonDownTime
        {
            // Uses unscaled real time, so pausing or slowing Time.timeScale does not change the
            // result.
            get
            {
                // No time if button not pressed.
                if (!additionalButton)
                {
                    // Released means zero, even if the button was held a moment ago.
                    return 0;
                }

                // Round to 2 decimal places.
                return Mathf.Round((Time.realtimeSinceStartup - additionalButtonDownLastPress) * 100) / 100;
            }
        }
        /// <summary>
        ///     Sends an impulse to the player
        /// </summary>
        /// <param name="amplitude"></param>
        public void SendHapticImpulse(float amplitude)
        {
            // Send the message directly.
            inputReceiver.SendData(deviceType, new InputDeviceHapticData
            {
                amplitude = amplitude
            });
        }
        /// <summary>
        ///     Sends multiple impulses to the player.
        /// </summary>
        /// <param name="count"></param>
        /// <param name="amplitude"></param>
        /// <param name="delay"></param>
        public void SendHapticImpulses(int count, float amplitude, float delay = .1f)
        {
            // Count, amplitude and delay travel in one message; timing of the pulses is left to
            // the receiver.
            inputReceiver.SendData(deviceType, new InputDeviceHapticData
            {
                count = count,
                amplitude = amplitude,
                delay = delay
            });
        }
        /// <summary>
        ///     Updates the hand's button states.
        /// </summary>
        public void UpdateButtons()
        {
            // Copies current states into the previous-frame fields; the Up and Down edges are
            // measured against these.
            _primaryButton = primaryButton;
            _secondaryButton = secondaryButton;
            _additionalButton = additionalButton;

            // Mark press time.
            if (!additionalButton)
            {
                // Marked each frame while released, before the new state is written, so a press
                // keeps the time of the frame it began in.
                additionalButtonDownLastPress = Time.realtimeSinceStartup;
            }
        }
    }
}
