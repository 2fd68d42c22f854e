namespace IXRARIX.Core.Properties
{
    /// <summary>
    /// The library's fixed message texts.
    /// </summary>
    public static class Resources
    {
        public const string AddedANewEnumValue = "An enum value was added without handling it here.";
    }
}
