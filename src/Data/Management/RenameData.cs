namespace IXRARIX.Data.Management
{
    /// <summary>
    /// A renumbering of the objects of one collection (TargetName, one of Rename.Options): they
    /// are named Prefix followed by StartNumber, StartNumber + 1... in the order of their places.
    /// </summary>
    public interface INameChange
    {
        string TargetName { get; }

        string Prefix { get; }

        int StartNumber { get; }

        /// <summary>
        /// Only the selected objects are renamed.
        /// </summary>
        bool SelectedOnly { get; }
    }

    /// <summary>
    /// The rename dialog's answer.
    /// </summary>
    public class RenameData : INameChange
    {
        public string TargetName { get; set; }

        public string Prefix { get; set; } = string.Empty;

        public int StartNumber { get; set; } = 1;

        public bool SelectedOnly { get; set; }
    }
}
