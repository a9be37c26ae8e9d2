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
                loadedDeviceName = "";
            };
        }

        public static bool enabled { get; set; }
        public static string loadedDeviceName { get; set; } = "";
        public static bool isDeviceActive => enabled;
    }

    public struct XRNodeState
    {
        Vector3 m_Position, m_Velocity;
        Quaternion m_Rotation;
        bool hasPosition, hasRotation, hasVelocity;

        public XRNode nodeType { get; set; }
        public bool tracked { get; set; }
        public ulong uniqueID { get; set; }
        public Vector3 position { set { m_Position = value; hasPosition = true; } }
        public Quaternion rotation { set { m_Rotation = value; hasRotation = true; } }
        public Vector3 velocity { set { m_Velocity = value; hasVelocity = true; } }

        public bool TryGetPosition(out Vector3 position) { position = m_Position; return hasPosition; }
        public bool TryGetRotation(out Quaternion rotation) { rotation = m_Rotation; return hasRotation; }
        public bool TryGetVelocity(out Vector3 velocity) { velocity = m_Velocity; return hasVelocity; }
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

        internal static bool Has(XRNode node) => XRSettings.enabled && states.Exists(s => s.nodeType == node);
    }

    public struct InputDevice
    {
        readonly XRNode node;

        internal InputDevice(XRNode node)
        {
            this.node = node;
        }

        public bool isValid => InputTracking.Has(node);
        public string name => isValid ? node.ToString() : null;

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
