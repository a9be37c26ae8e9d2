namespace BELVONO
{
    /// <summary>
    /// Something set up by an explicit Initialize call rather than by the engine.
    /// </summary>
    public interface IInitializable
    {
        void Initialize();
    }
}
