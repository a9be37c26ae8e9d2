namespace BELVONO.Scenarios
{
    /// <summary>
    /// Lifecycle of a task's add-on.
    /// </summary>
    public interface IAddOn
    {
        void SetupAddOn();
        void StartAddOn();
        void UpdateAddOn(float progress);
        void StopAddOn();
        void ForceStopAddOn();
    }

    /// <summary>
    /// Raport of a finished task.
    /// </summary>
    public interface IRaport
    {
        bool CompletedCorrectly { get; }
    }

    public interface IBreakdownEntry
    {
        string Uuid { get; }
        string Name { get; }
        bool IsBroken { get; }
    }

    public interface IBreakdownPoint : IBreakdownEntry
    {
        void SetBroken(bool isBroken);
    }
}
