/*
 * Drives the rig as a walking first-person player, from mouse and keyboard or from on-screen
 * joysticks when the receiver carries a MobileJoysticks component. Initialize turns the head
 * camera into a mono 70° view at 1.6 m, adds a CharacterController of that height and marks the
 * right hand as tracked. Cleanup undoes the camera, controller and cursor changes. ProvideInput
 * turns look input into head tilt and body turn, and moves the body with gravity through the
 * controller. It then parks the right hand at the head, facing where the head looks.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace BELVONO.Input
{
    using Input = UnityEngine.Input;

    public class DesktopAlternativeInputProvider : InputProvider
    {
        public float cameraSensitivity = 3f;
        public float walkingSpeed = 5f;
        /// <summary>
        /// Smoothing time passed to Vector2.SmoothDamp for look input; larger values make the view
        /// trail the input for longer.
        /// </summary>
        public float mouseSmoothing = 0;

        public int layerMask = 0;

        public override InputProviderType providerType
        {
            get { return InputProviderType.DesktopFPS; }
        }

        private float yaw = 0f;
        private float pitch = 0f;

        private Vector3 targetPoint;

        private Vector3 velocity;

        private Vector2 mouseVelocity, mouseCurrent;

        MobileJoysticks joysticks;

        private CharacterController controller;

        public override void Initialize(InputReceiver receiver)
        {
            base.Initialize(receiver);


            joysticks = receiver.GetComponent<MobileJoysticks>();
            receiver.Hmd.Camera.stereoTargetEye = StereoTargetEyeMask.None;
            receiver.Hmd.Camera.fieldOfView = 70;
            receiver.Hmd.transform.localPosition = new Vector3(0, 1.6f, 0);

            receiver.RightHand.transform.localPosition = receiver.Hmd.transform.localPosition;
            receiver.RightHand.transform.forward = receiver.Hmd.transform.forward;
            receiver.RightHand.deviceState = InputDeviceState.Tracking;

            controller = receiver.gameObject.AddComponent<CharacterController>();
            controller.radius = 0.25f;
            // Capsule height equals the 1.6 m head height, and a center of 0.8 puts its bottom at
            // the receiver origin and its top at the eyes.
            controller.height = receiver.Hmd.transform.localPosition.y;
            controller.center = new Vector3(0, controller.height / 2, 0);

            // Stops physics collisions between the Player and IgnoreBeam layers.
            Physics.IgnoreLayerCollision(LayerMask.NameToLayer("Player"), LayerMask.NameToLayer("IgnoreBeam"));

            // Builds a mask of every layer except IgnoreBeam: the bit for that layer is set, then
            // all bits are flipped by the next line.
            layerMask = 1 << LayerMask.NameToLayer("IgnoreBeam");
            layerMask = ~layerMask;
        }

        public override void Cleanup()
        {
            receiver.Hmd.Camera.stereoTargetEye = StereoTargetEyeMask.Both;
            UnityEngine.Object.Destroy(controller);
            controller = null;
            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = true;
        }

        public override void ProvideInput()
        {
            // Copies last frame's states into Hand's previous-state fields before new values are
            // written, so primaryButtonDown can see this frame's press.
            receiver.RightHand.UpdateButtons();
            
            // Releasing the left button off any UI element captures the cursor; with joysticks
            // present the cursor is never captured, and the block below runs anyway.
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
                Vector3 m_LookInput = Vector3.zero, m_MoveInput = Vector3.zero;

                if (joysticks != null)
                {
                    // Joystick look and move directions are scaled to 75% of the stick deflection.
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

                // Head and body rotation use the smoothed value; the pitch total uses the raw one.
                mouseCurrent = Vector2.SmoothDamp(mouseCurrent, m_LookInput, ref mouseVelocity, mouseSmoothing);

                yaw -= mouseCurrent.y * cameraSensitivity;
                // Clamped to -70..80 degrees, then applied as an X rotation of the head only.
                yaw = Mathf.Clamp(yaw, -70, 80);

                receiver.Hmd.transform.localRotation = Quaternion.Euler(yaw, 0, 0);

                pitch += m_LookInput.x * cameraSensitivity;

                // Turns the whole body about its own up axis, so walking direction follows the
                // view.
                receiver.transform.Rotate(Vector3.up, mouseCurrent.x * cameraSensitivity, Space.Self);

                // Makes movement relative to the body's facing: turned 90° right, forward input
                // (0,0,1) becomes world (1,0,0).
                m_MoveInput = receiver.transform.TransformDirection(m_MoveInput);

                // With gravity (0,-9.81,0) and deltaTime 0.02 this adds 1.962 down; after the next
                // line's walkingSpeed 5 and 0.02 that is about 0.196 m down per frame, against 0.1
                // m for full forward.
                m_MoveInput += Physics.gravity * Time.deltaTime * 10;

                controller.Move(m_MoveInput * walkingSpeed * Time.deltaTime);

                // True only on the frame the left button goes down.
                receiver.RightHand.primaryButton = Input.GetMouseButtonDown(0);
            }

            // Runs even while the cursor is free, so the hand always sits at the head and points
            // where it looks.
            receiver.RightHand.transform.localPosition = receiver.Hmd.transform.localPosition;
            receiver.RightHand.transform.forward = receiver.Hmd.transform.forward;
        }

        /// <summary>
        /// Returns false whatever the target and data.
        /// </summary>
        public override bool SendData(InputDeviceType target, InputDeviceData data)
        {
            return false;
        }
    }
}
