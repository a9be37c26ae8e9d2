using UnityEngine;

namespace BELVONO.Input
{
    public class Hmd : InputDevice
    {
        private Camera camera;
        public Camera Camera
        {
            get
            {
                // Looked up once on first access and cached; assumes a Camera on the same object.
                return camera ?? (camera = GetComponent<Camera>());
            }
        }

        /// <summary>
        /// The head position flattened onto the parent's ground plane, i.e. the head with its
        /// height above the rig removed.
        /// </summary>
        public Vector3 FeetPosition
        {
            get
            {
                // Get the difference between the player's head and parent.
                Vector3 difference = transform.position - transform.parent.position;

                // Add this difference.
                return transform.parent.position + Vector3.ProjectOnPlane(difference, transform.parent.up);
            }
            set
            {
                // Moves the rig rather than the head, since the head pose is driven by tracking;
                // the height offset is kept.
                var currentFeet = FeetPosition;
                var currentParentPos = transform.parent.position;

                // Calculate the difference between the foot and the parent rig
                var difference = currentFeet - currentParentPos;

                // Update the parent rig position such that after taking into the account the
                // height the new feet position of the player is same as the destination position
                transform.parent.position = value - difference;
            }
        }

        /// <summary>
        /// Setting moves the parent rig by the head's offset so the head lands on the value.
        /// </summary>
        public Vector3 CameraPosition
        {
            get
            {
                return transform.position;
            }
            set
            {
                // Get the difference between the player's head and parent.
                Vector3 difference = transform.position - transform.parent.position;

                // Move the parent.
                transform.parent.position = value - difference;
            }
        }
    }
}
