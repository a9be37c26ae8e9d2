// Something set up by an explicit Initialize call rather than by the engine.
namespace BELVONO
{
    public interface IInitializable
    {
        void Initialize();
    }
}
