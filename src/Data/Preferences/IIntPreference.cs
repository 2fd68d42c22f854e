namespace IXRARIX.Data.Preferences
{
    /// <summary>
    /// Interface used by PreferenceViews to interact with IntPreferences. Most notably by IntPreferenceView
    /// </summary>
    public interface IIntPreference : IPreferenceItem
    {
        /// <summary>
        /// Read-only through this interface.
        /// </summary>
        int IntValue { get; }
    }
}
