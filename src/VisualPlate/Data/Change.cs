namespace IXRARIX.VisualPlate.Data
{
    /// <summary>
    /// A change that the controller made, sent to every view.
    /// </summary>
    public class Change
    {
        public ChangeType Type { get; }

        /// <summary>
        /// Why the change could not be made; null when it could.
        /// </summary>
        public string ErrorMsg { get; set; }

        public Change(ChangeType type)
        {
            Type = type;
        }
    }
}
