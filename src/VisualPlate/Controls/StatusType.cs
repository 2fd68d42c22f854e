namespace IXRARIX.VisualPlate.Controls
{
    /// <summary>
    /// The state of one line of the project status (ProjectStatus); a separator heads a group.
    /// </summary>
    public enum StatusType
    {
        Okay,
        Warning,
        Failure,
        Seperator,
    }
}
