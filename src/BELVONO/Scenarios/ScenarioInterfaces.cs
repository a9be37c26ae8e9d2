// The scenario interfaces: add-on lifecycle, task raports and breakdown entries and points.
namespace BELVONO.Scenarios
{
    public interface IAddOn
    {
        void SetupAddOn();
        void StartAddOn();
        void UpdateAddOn(float progress);
        void StopAddOn();
        void ForceStopAddOn();
    }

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
