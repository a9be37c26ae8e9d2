/*
 * Abstract base for input sources: Initialize stores the receiver, which ProvideInput, SendData
 * and Cleanup use.
 */
using UnityEngine;

namespace BELVONO.Input
{
    public abstract class InputProvider
    {
        public abstract InputProviderType providerType
        {
            get;
        }

        protected InputReceiver receiver;

        public abstract void ProvideInput();

        public abstract bool SendData(InputDeviceType target, InputDeviceData data);

        public abstract void Cleanup();

        /// <summary>
        ///     Initalizes the device.
        /// </summary>
        public virtual void Initialize(InputReceiver receiver)
        {
            // Overrides call this first, since receiver stays null until then.
            this.receiver = receiver;
        }
    }
}
