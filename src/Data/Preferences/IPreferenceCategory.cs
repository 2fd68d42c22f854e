using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace IXRARIX.Data.Preferences
{
    /// <summary>
    /// Interface is used to store and group related preferences. It does not make sense to combine unrelated
    /// preferences into a single object, for things like loads and nodes.
    /// </summary>
    public interface IPreferenceCategory
    {
        /// <summary>
        /// Name affects when and how a category is saved from a file.
        /// </summary> 
        string Name { get; }

        /// <summary>
        /// Used to eliminate empty categorys from preference selection box.
        /// </summary>
        bool HasPreferences { get; }

        /// <summary>
        /// Collection of IPreferences.
        /// </summary>
        IEnumerable<IPreferenceItem> Preferences { get; }

        /// <summary>
        /// With a tool tip, the item is added without choosing its position. The other overload
        /// lets atBeginning place it first.
        /// </summary>
        void AddPreference(IPreferenceItem item, string toolTip = null);
        void AddPreference(IPreferenceItem item, Boolean atBeginning);

        /// <summary>
        /// Sort reorders Preferences.
        /// </summary>
        void Sort();
        /// <summary>
        /// Save and Load take a storage object that must be opened before and closed after, per
        /// IPreferenceStorage.
        /// </summary>
        void Save(IPreferenceStorage Storage);
        void Load(IPreferenceStorage Storage);
        /// <summary>
        /// Resets every item in the category, presumably through each item's ResetDefault.
        /// </summary>
        void ResetDefaults();
    }
}
