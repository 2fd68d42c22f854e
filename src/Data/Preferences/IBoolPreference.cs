namespace IXRARIX.Data.Preferences
{
    /// <summary>
    /// Interface used by PreferenceViews to interact with BoolPreferences. Most notably by BoolPreferenceView
    /// </summary>
    public interface IBoolPreference : IPreferenceItem
    {
        /// <summary>
        /// Read and written by the bool preference view.
        /// </summary>
        bool BoolValue { get; set; }
    }
}
