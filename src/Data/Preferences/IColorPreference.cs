using IXRARIX.Core.Utility;

namespace IXRARIX.Data.Preferences
{
    /// <summary>
    /// Interface used by PreferenceViews to interact with ColorPreferences. Most notably by ColorPreferenceView
    /// </summary>
    public interface IColorPreference : IPreferenceItem
    {
        /// <summary>
        /// Color value is read and written through IXRARIXColor.
        /// </summary>
        IXRARIXColor ColorValue { get; set; }
    }
}
