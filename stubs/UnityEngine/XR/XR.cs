// Stand-in for Unity's XR: a device. The host sets XRSettings.enabled and the tracked node states; haptic impulses are recorded.
using System.Collections.Generic;

namespace UnityEngine.XR
{
    public enum XRNode { LeftEye, RightEye, CenterEye, Head, LeftHand, RightHand, GameController, TrackingReference, HardwareTracker }

    public static class XRSettings
    {
        static XRSettings()
        {
            Host.Resetting += () =>
            {
                enabled = false;
            };
        }

        public static bool enabled { get; set; }
    }

    public struct XRNodeState
    {
        Vector3 m_Position;
        Quaternion m_Rotation;
        bool hasPosition, hasRotation;

        public XRNode nodeType { get; set; }
        public bool tracked { get; set; }
        public Vector3 position { set { m_Position = value; hasPosition = true; } }
        public Quaternion rotation { set { m_Rotation = value; hasRotation = true; } }

        public bool TryGetPosition(out Vector3 position) { position = m_Position; return hasPosition; }
        public bool TryGetRotation(out Quaternion rotation) { rotation = m_Rotation; return hasRotation; }
    }

    public static class InputTracking
    {
        static readonly List<XRNodeState> states = new List<XRNodeState>();

        static InputTracking()
        {
            Host.Resetting += () =>
            {
                states.Clear();
                disablePositionalTracking = false;
            };
        }

        public static bool disablePositionalTracking { get; set; }

        /// <summary>Host side: the nodes the headset reports from now on.</summary>
        public static void SetNodeStates(IEnumerable<XRNodeState> nodeStates)
        {
            states.Clear();
            states.AddRange(nodeStates);
        }

        public static void GetNodeStates(List<XRNodeState> nodeStates)
        {
            nodeStates.Clear();
            if (XRSettings.enabled)
                nodeStates.AddRange(states);
        }
    }

    public struct InputDevice
    {
        readonly XRNode node;

        internal InputDevice(XRNode node)
        {
            this.node = node;
        }

        /// <summary>
        /// Always returns true and only records the impulse, ignoring the channel; Unity's
        /// InputDevice returns false when the device is not valid or cannot play haptics.
        /// </summary>
        public bool SendHapticImpulse(uint channel, float amplitude, float duration = 1f)
        {
            InputDevices.SentImpulses.Add((node, amplitude, duration));
            return true;
        }
    }

    public static class InputDevices
    {
        static InputDevices()
        {
            Host.Resetting += () => SentImpulses.Clear();
        }

        /// <summary>Host side: every haptic impulse sent, in order.</summary>
        public static readonly List<(XRNode node, float amplitude, float duration)> SentImpulses = new List<(XRNode, float, float)>();

        public static InputDevice GetDeviceAtXRNode(XRNode node) => new InputDevice(node);
    }
}
