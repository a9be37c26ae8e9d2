using System;
using UnityEngine;

namespace BELVONO.Input
{
    /// <summary>
    ///         Represents an input device.
    /// </summary>
    public class InputDevice : MonoBehaviour
    {
        /// <summary>
        ///         The device state.
        /// </summary>
        [NonSerialized]
        public InputDeviceState deviceState;

        /// <summary>
        ///         Whether or not the device is hidden.
        /// </summary>
        public bool IsHidden
        {
            // Guards Hide and Show so repeated calls do nothing.
            get; private set;
        }
        /// <summary>
        ///         The type of input device.
        /// </summary>
        public InputDeviceType deviceType
        {
            get; private set;
        }
        /// <summary>
        ///         The input receiver.
        /// </summary>
        public InputReceiver inputReceiver
        {
            get; private set;
        }
        /// <summary>
        ///     Initializes the device.
        /// </summary>
        public virtual void Initialize(InputReceiver inputReceiver, InputDeviceType deviceType)
        {
            this.deviceType = deviceType;
            this.inputReceiver = inputReceiver;
        }
        /// <summary>
        ///         Hides the device.
        /// </summary>
        public void Hide()
        {
            // Disables every renderer and collider beneath the device, including nested ones, so
            // hidden devices are neither seen nor hit.
            if (!IsHidden)
            {
                IsHidden = true;

                // Hide renderers.
                foreach (var renderer in transform.GetComponentsInChildren<Renderer>())
                {
                    renderer.enabled = false;
                }

                // Hide colliders.
                foreach (var collider in transform.GetComponentsInChildren<Collider>())
                {
                    collider.enabled = false;
                }
            }
        }
        /// <summary>
        ///         Shows the device.
        /// </summary>
        public void Show()
        {
            // Show re-enables all child renderers and colliders, including ones that were disabled
            // before Hide.
            if (IsHidden)
            {
                IsHidden = false;

                // Show renderers.
                foreach (var renderer in transform.GetComponentsInChildren<Renderer>())
                {
                    renderer.enabled = true;
                }

                // Show colliders.
                foreach (var collider in transform.GetComponentsInChildren<Collider>())
                {
                    collider.enabled = true;
                }
            }
        }
    }
}
