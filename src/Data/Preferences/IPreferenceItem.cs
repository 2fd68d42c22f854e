namespace IXRARIX.Data.Preferences
{
    /// <summary>
    /// This interface is used as a base class for all PreferenceItems, and by Preference Views. Most notably PreferenceItemView
    /// uses this interface to update description and help file information. All preferences should implement this interface.
    /// </summary>
    public interface IPreferenceItem
    {
        /// <summary>
        /// Name identifies the item inside its category when saved.
        /// </summary>
        string Name { get; }
        void ResetDefault();
        /// <summary>
        /// SetValue and ValueText exchange the value as text, matching the string-only storage. The
        /// bool reports the outcome of parsing.
        /// </summary>
        bool SetValue(string text);
        string ValueText { get; }
        string ToolTip { get; set; }
    }
}
