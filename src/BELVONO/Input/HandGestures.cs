namespace HandGestures
{
    /// <summary>
    /// The hand poses.
    /// </summary>
    public enum HandGestureType
    {
        Idle,
        Point
    }
}

namespace BELVONO.Input
{
    using UnityEngine;
    using HandGestureType = global::HandGestures.HandGestureType;

    /// <summary>
    /// Forms the hand's gesture: the one an area asks for, and the default one when it is left.
    /// </summary>
    public class HandGestures : MonoBehaviour
    {
        [SerializeField]
        private HandGestureType defaultGesture;

        public HandGestureType CurrentGesture { get; private set; }

        public void FormGesture(HandGestureType gesture, bool lockGesture)
        {
            CurrentGesture = gesture;
        }

        public void FormDefaultGesture()
        {
            FormGesture(defaultGesture, false);
        }
    }
}
