namespace IXRARIX.VisualPlate.Management
{
    /// <summary>
    /// The program's single controller and its project file type.
    /// </summary>
    public static class VP
    {
        public const string FileExtension = ".vpp";

        public static Controller Controller { get; } = new Controller();
    }
}
