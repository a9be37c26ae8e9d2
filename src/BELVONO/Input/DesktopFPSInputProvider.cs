/*
 * Drives the rig as a walking first-person player with a 1.8 m capsule, from mouse and keyboard or
 * from on-screen joysticks if the receiver has MobileJoysticks. Initialize sets up a mono camera,
 * adds the CharacterController and places the head on top of it. ProvideInput uses the raw look
 * input to tilt the head and turn the body. It then moves the body with full gravity and keeps the
 * right hand at the head, aimed along the view. Cleanup restores stereo rendering, removes the
 * controller and frees the cursor.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace BELVONO.Input
{
    using Input = UnityEngine.Input;

    public class DesktopFPSInputProvider : InputProvider
    {
        public float cameraSensitivity = 3f;
        public float walkingSpeed = 5f;

        public int layerMask = 0;

        public override InputProviderType providerType
        {
            get { return InputProviderType.DesktopFPS; }
        }

        private float yaw = 0f;
        private float pitch = 0f;

        private Vector3 targetPoint;

        private Vector3 velocity;

        private MobileJoysticks joysticks;

        private CharacterController characterController;

        public override void Initialize(InputReceiver receiver)
        {
            base.Initialize(receiver);

            joysticks = receiver.GetComponent<MobileJoysticks>();
            receiver.Hmd.Camera.stereoTargetEye = StereoTargetEyeMask.None;
            receiver.Hmd.Camera.fieldOfView = 70;

            characterController = receiver.gameObject.AddComponent<CharacterController>();
            Debug.Log(characterController);
            characterController.height = 1.8f;
            characterController.radius = 0.25f;
            characterController.center = new Vector3(0, characterController.height / 2, 0);

            // With height 1.8 and center 0.9 the capsule runs from the receiver origin to 1.8 m,
            // and the head is placed at its top.
            receiver.Hmd.transform.localPosition = new Vector3(0, characterController.height, 0); 
            receiver.RightHand.transform.localPosition = receiver.Hmd.transform.localPosition;
            receiver.RightHand.transform.forward = receiver.Hmd.transform.forward;
            receiver.RightHand.deviceState = InputDeviceState.Tracking;

            // Physics ignores collisions between the IgnoreBeam and Player layers.
            Physics.IgnoreLayerCollision(LayerMask.NameToLayer("IgnoreBeam"), LayerMask.NameToLayer("Player"));
        }

        public override void Cleanup()
        {
            receiver.Hmd.Camera.stereoTargetEye = StereoTargetEyeMask.Both;
            UnityEngine.Object.Destroy(characterController);
            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = true;
        }

        public override void ProvideInput()
        {
            // Must run before primaryButton is written below, since it copies current states into
            // the previous-frame fields used for down and up edges.
            receiver.RightHand.UpdateButtons();
            // A left-button release not over UI captures and hides the cursor, but only when no
            // joysticks exist; Escape releases it again.
            if (Input.GetMouseButtonUp(0) && !EventSystem.current.IsPointerOverGameObject() && joysticks == null)
            {
                // Return.
                Cursor.lockState = CursorLockMode.Locked;
                Cursor.visible = false;
            }
            else if (Input.GetKeyDown(KeyCode.Escape))
            {
                // Back to normal.
                Cursor.lockState = CursorLockMode.None;
                Cursor.visible = true;
            }

            if (Cursor.lockState == CursorLockMode.Locked || joysticks != null)
            {
                Vector2 m_LookInput = new Vector2();
                Vector3 m_MoveInput = new Vector3();

                if (joysticks != null)
                {
                    // Stick directions are scaled to 75%.
                    m_LookInput.x = joysticks.right.direction.x * 0.75f;
                    m_LookInput.y = joysticks.right.direction.y * 0.75f;

                    m_MoveInput.x = joysticks.left.direction.x * 0.75f;
                    m_MoveInput.z = joysticks.left.direction.y * 0.75f;
                }
                else
                {
                    m_LookInput.x = Input.GetAxis("Mouse X");
                    m_LookInput.y = Input.GetAxis("Mouse Y");

                    m_MoveInput.x = Input.GetAxis("Horizontal");
                    m_MoveInput.z = Input.GetAxis("Vertical");
                }

                yaw -= m_LookInput.y * cameraSensitivity;
                // Head tilt is limited to -70..80 degrees about X.
                yaw = Mathf.Clamp(yaw, -70, 80);

                receiver.Hmd.transform.localRotation = Quaternion.Euler(yaw, 0, 0);

                pitch += m_LookInput.x * cameraSensitivity;

                // The body turns by the unsmoothed horizontal look value about its own up axis.
                receiver.transform.Rotate(Vector3.up, m_LookInput.x * cameraSensitivity, Space.Self);

                // Converts stick or key input from body space to world space, so forward follows
                // where the body faces.
                m_MoveInput = receiver.transform.TransformDirection(m_MoveInput);

                // Gravity is added unscaled, and the next line scales the sum by deltaTime and
                // walkingSpeed. With (0,-9.81,0), 0.02 s and 5 that gives 0.981 m down per frame
                // against 0.1 m for full forward. The controller stops the fall at the ground.
                m_MoveInput += Physics.gravity;

                characterController.Move(m_MoveInput * Time.deltaTime * walkingSpeed);

                // True only on the frame the left mouse button is pressed.
                receiver.RightHand.primaryButton = Input.GetMouseButtonDown(0);
            }

            // targetPoint trails the body: it jumps to the current position only once the body is
            // more than 0.5 m from it. At 0.4 m away it stays, at 0.6 m it moves.
            if (Vector3.Distance(targetPoint, receiver.transform.position) > 0.5f)
            {
                targetPoint = receiver.transform.position;
            }

            // Done every frame, captured or not, so the hand follows the head's position and
            // forward.
            receiver.RightHand.transform.localPosition = receiver.Hmd.transform.localPosition;
            receiver.RightHand.transform.forward = receiver.Hmd.transform.forward;
        }

        /// <summary>
        /// Accepts no device data: always returns false.
        /// </summary>
        public override bool SendData(InputDeviceType target, InputDeviceData data)
        {
            return false;
        }
    }
}
