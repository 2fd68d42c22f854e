using System;

namespace IXRARIX.Data.Preferences
{
    /// <summary>
    /// Interface used by PreferenceViews to interact with DialogPreferences. Most notably by DialogPreferenceView
    /// </summary>
    public interface IDialogPreference : IPreferenceItem
    {
        /// <summary>
        /// The value is an Action, which the dialog view invokes rather than storing data.
        /// </summary>
        Action DialogValue { get; set; }
    }
}
