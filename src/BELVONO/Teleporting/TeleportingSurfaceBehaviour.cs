namespace BELVONO.Teleporting
{
    /// <summary>
    /// Default applies the horizontal-surface rule; the others allow or deny any surface.
    /// </summary>
    public enum TeleportingSurfaceBehaviour
    {
        Default,
        AlwaysAllow,
        AlwaysDeny
    }
}
