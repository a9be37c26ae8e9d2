namespace BELVONO.Input
{
    /// <summary>
    /// None comes first: the receiver's previous type starts at it, so any other type is applied on
    /// the first Update.
    /// </summary>
    public enum InputProviderType
    {
        None,
        DesktopFree,
        DesktopFPS,
        VirtualReality
    }

    /// <summary>
    /// The tracker values are consecutive, so tracker i of the receiver is Tracker1 + i.
    /// </summary>
    public enum InputDeviceType
    {
        Hmd,
        LeftHand,
        RightHand,
        Tracker1,
        Tracker2,
        Tracker3,
        Tracker4
    }

    public enum InputDeviceState
    {
        None,
        Tracking,
        Lost
    }

    /// <summary>
    /// Data sent to a device through InputReceiver.SendData.
    /// </summary>
    public class InputDeviceData
    {
    }

    /// <summary>
    /// count pulses of amplitude, delay seconds apart; one pulse unless set.
    /// </summary>
    public class InputDeviceHapticData : InputDeviceData
    {
        public float amplitude;
        public int count = 1;
        public float delay = .1f;
    }
}
