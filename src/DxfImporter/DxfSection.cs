namespace DxfImporter
{
    /// <summary>
    /// The DXF section being read; None (any section other than ENTITIES) is the default.
    /// </summary>
    public enum DxfSection
    {
        None = 0,
        Entitites
    }
}
