using IXRARIX.Data.Annotations;

namespace IXRARIX.Data.Preferences
{
    /// <summary>
    /// Interface used by PreferenceViews to interact with FontPreferences. Most notably by FontPreferenceView
    /// </summary>
    public interface IFontPreference : IPreferenceItem
    {
        /// <summary>
        /// Read-only here. FixedSize tells the view the font size is fixed.
        /// </summary>
        IXRARIXFont FontValue { get; }
        bool FixedSize { get; }
    }
}
