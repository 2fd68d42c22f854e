namespace IXRARIX.Data.Preferences
{
    /// <summary>
    /// Interface used by PreferenceViews to interact with StringPreferences. Most notably by StringPreferenceView
    /// </summary>
    public interface IStringPreference : IPreferenceItem
    {
        /// <summary>
        /// When IsFile is true, FileExtensions gives the file types the view offers.
        /// </summary>
        bool IsFile { get; }
        string FileExtensions { get; }
    }
}
