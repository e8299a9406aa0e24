namespace Controls
{
    /// <summary>
    /// When a parameter is read from and written to the registry.
    /// </summary>
    public enum RegistryUsage_e
    {
        eAlways,           // Parameter always read and written
        eOnCreateOnly,     // Parameter written first time and read forever after
        eOnCreateOnlyAuto  // Parameter written to registry after first read and read forever after
    }
}
