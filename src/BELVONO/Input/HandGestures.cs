// The hand poses and the component that forms them on a hand.
namespace HandGestures
{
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
    /// Forms the hand's gesture. A locked gesture (one an area asks for) is kept until
    /// FormDefaultGesture, and unlocked requests are ignored meanwhile.
    /// </summary>
    public class HandGestures : MonoBehaviour
    {
        [SerializeField]
        private HandGestureType defaultGesture;

        private bool locked;

        public HandGestureType CurrentGesture { get; private set; }

        public void FormGesture(HandGestureType gesture, bool lockGesture)
        {
            if (locked && !lockGesture)
            {
                return;
            }

            locked = lockGesture;
            CurrentGesture = gesture;
        }

        public void FormDefaultGesture()
        {
            locked = false;
            FormGesture(defaultGesture, false);
        }
    }
}
