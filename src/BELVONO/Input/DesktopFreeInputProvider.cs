/*
 * Free-flying desktop camera with a mouse-placed right hand. Holding the right button turns the
 * camera and flies it with WASD/QE. Each frame a ray from the mouse puts the hand on whatever
 * collider it hits within 50 units. A left press on a hit fixes a camera-facing plane through that
 * point, and while the button stays down the hand slides along that plane under the mouse.
 */
using UnityEngine;

namespace BELVONO.Input
{
    using Input = UnityEngine.Input;

    public class DesktopFreeInputProvider : InputProvider
    {
        float sensitivity = 4f;

        float normalSpeed = 4f;
        /// <summary>
        /// Speeds in units per second; LeftShift selects shiftSpeed.
        /// </summary>
        float shiftSpeed = 12f;

        private Vector3 mousePos, camRotation;

        private Plane plane;

        public override InputProviderType providerType
        {
            get { return InputProviderType.DesktopFree; }
        }

        public override void Initialize(InputReceiver receiver)
        {
            base.Initialize(receiver);

            receiver.Hmd.Camera.stereoTargetEye = StereoTargetEyeMask.None;
        }

        public override void Cleanup()
        {
            receiver.Hmd.Camera.stereoTargetEye = StereoTargetEyeMask.Both;
        }

        public override void ProvideInput()
        {
            receiver.RightHand.UpdateButtons();
            // Cast ray from cam, move the hands. 
            if (Input.GetMouseButton(1))
            {
                // Angles accumulate, so orientation is the running sum of mouse motion times
                // sensitivity; Mouse Y is negated so moving the mouse up tilts the view up.
                camRotation.x += -Input.GetAxis("Mouse Y") * sensitivity;
                camRotation.y += Input.GetAxis("Mouse X") * sensitivity;
                receiver.Hmd.transform.rotation = Quaternion.Euler(camRotation);

                // Each axis is -1, 0 or 1; when both keys of a pair are held, the positive one (D,
                // E, W) wins.
                Vector3 movement = new Vector3
                {
                    x = (Input.GetKey(KeyCode.D) ? 1 : Input.GetKey(KeyCode.A) ? -1 : 0),
                    y = (Input.GetKey(KeyCode.E) ? 1 : Input.GetKey(KeyCode.Q) ? -1 : 0),
                    z = (Input.GetKey(KeyCode.W) ? 1 : Input.GetKey(KeyCode.S) ? -1 : 0)
                };

                // Shift to move faster (for example).
                Vector3 worldMovement = movement * Time.deltaTime * (Input.GetKey(KeyCode.LeftShift) ? shiftSpeed : normalSpeed);

                // Moves along the camera's own axes: W with LeftShift at deltaTime 0.02 goes 12 ×
                // 0.02 = 0.24 units forward.
                receiver.Hmd.transform.Translate(worldMovement, Space.Self);
            }

            // The hand counts as lost each frame unless the ray hit or the drag plane below places
            // it again.
            if (receiver.RightHand.deviceState == InputDeviceState.Tracking)
            {
                receiver.RightHand.deviceState = InputDeviceState.Lost;
            }

            // Create ray.
            Ray ray = receiver.Hmd.Camera.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit, 50))
            {
                // Pushes the point 0.02 units behind the surface, against its normal.
                hit.point -= hit.normal * 0.02f;

                receiver.RightHand.transform.position = hit.point;
                // The hand's up axis follows the surface normal, tilted 10° about world X.
                receiver.RightHand.transform.up = Quaternion.Euler(10, 0, 0) * hit.normal;
                receiver.RightHand.deviceState = InputDeviceState.Tracking;
                receiver.RightHand.Show();

                if (Input.GetMouseButtonDown(0))
                {
                    receiver.RightHand.primaryButton = true;

                    // Plane faces the camera through the hit point; it persists across frames and
                    // is replaced only by a new press on a hit.
                    plane = new Plane(-receiver.Hmd.transform.forward, hit.point);
                }
            }

            if (Input.GetMouseButton(0))
            {
                receiver.RightHand.primaryButton = true;

                float dist;
                // While held, the hand sits where the mouse ray crosses that plane, keeping the
                // grabbed depth even off any collider.
                if (plane.Raycast(ray, out dist))
                {
                    receiver.RightHand.transform.position = ray.GetPoint(dist);
                    receiver.RightHand.deviceState = InputDeviceState.Tracking;
                }
            }
            else if (Input.GetMouseButtonUp(0))
            {
                // Pairs with UpdateButtons so primaryButtonUp reads true on the next call.
                receiver.RightHand.primaryButton = false;
            }
        }

        /// <summary>
        /// Returns false for every target and data.
        /// </summary>
        public override bool SendData(InputDeviceType target, InputDeviceData data)
        {
            return false;
        }
    }
}
