namespace IXRARIX.Data.Management
{
    /// <summary>
    /// What the program does once the controller has started (Controller.Startup).
    /// </summary>
    public enum LaunchAction
    {
        /// <summary>End the program.</summary>
        Exit,
        /// <summary>Show the main window with no project open, where the user starts one.</summary>
        ShowStart,
        /// <summary>Show the main window with the project opened from the arguments.</summary>
        ShowProject,
    }
}
