using System.Collections.Generic;

namespace IXRARIX.Data.Preferences
{
    /// <summary>
    /// Interface used by PreferenceViews to interact with OptionPReferences. Most notably by OptionPreferenceView
    /// </summary>
    public interface IOptionPreference : IPreferenceItem
    {
        /// <summary>
        /// CurrentOption indexes into Options, and CurrentText is its text.
        /// </summary>
        int CurrentOption { get; }
        string CurrentText { get; }
        List<string> Options { get; }
    }
}
