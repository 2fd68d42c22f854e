using System;
using System.Collections.Generic;
using System.Linq;
using IXRARIX.Core.Utility;
using IXRARIX.Core.Utility.Reflection;
using IXRARIX.Data;
using IXRARIX.Data.Preferences;
using IXRARIX.UI.Graphics;
using IXRARIX.VisualPlate.Data;

namespace IXRARIX.VisualPlate.Management.ViewModels
{
    /// <summary>
    /// The user's preferences in the inspector grid of the Preferences dialog: a row a preference
    /// under its category, edited as the text it is saved as (an option from its list). What is
    /// entered is kept apart until Apply, so that a cancelled dialog changes nothing.
    /// </summary>
    public class UIPreferences : UIObject
    {
        private readonly UserPreferences mPreferences;
        private readonly Dictionary<IPreferenceItem, string> mEntered = new Dictionary<IPreferenceItem, string>();

        public UIPreferences(UserPreferences preferences)
        {
            mPreferences = preferences;
        }

        public override IEnumerable<IXRARIXPropertyInfo> BrowsableProperties() =>
            mPreferences.Categories.SelectMany(c => c.Preferences.Select(p => (IXRARIXPropertyInfo)new PreferenceRow(this, c.Name, p)));

        //--------------------------------------------------------------------------
        /// <summary>
        /// Gives the preferences the values entered and saves them; the sizes and the visuals that
        /// hang on the preferences take them in.
        /// </summary>
        public void Apply()
        {
            foreach (KeyValuePair<IPreferenceItem, string> entry in mEntered)
                entry.Key.SetValue(entry.Value);
            mPreferences.Save();
            GraphicSizes.SetupSizes(Preferences.GraphicSizes);
            BaseGraphics.OnPreferencesChanged();
        }

        //--------------------------------------------------------------------------
        /// <summary>
        /// The row of one preference; a text that the preference does not take is refused.
        /// </summary>
        private sealed class PreferenceRow : IXRARIXPropertyInfo
        {
            private readonly UIPreferences mOwner;
            private readonly IPreferenceItem mItem;

            public PreferenceRow(UIPreferences owner, string category, IPreferenceItem item)
            {
                mOwner = owner;
                mItem = item;
                Category = category;
            }

            public string ID => Category + "." + mItem.Name;
            public string DisplayName => mItem.Name;
            public string Description => mItem.ToolTip ?? string.Empty;
            public string Category { get; }
            public Type PropertyType => typeof(string);
            public bool IsDialogControl => false;
            public bool IsStringComboBox => mItem is IOptionPreference;
            public bool HasUnits => false;
            public string UnitLabel => null;
            public IntValueRange IntRange => null;
            public bool IsPropertyReadOnly => false;
            public bool IsVisible => true;
            public IReadOnlyDictionary<string, Enum> DropDownOptions => null;
            public IReadOnlyList<string> StringDropDownOptions => (mItem as IOptionPreference)?.Options;

            public double Parse(string text, out string error)
            {
                double? number = DoubleUtility.TryParse(text);
                error = number.HasValue ? null : "Please enter a number.";
                return number ?? 0.0;
            }

            public bool IsSameProperty(IXRARIXPropertyInfo otherProp) => otherProp != null && otherProp.ID == ID;

            public void ShowDialog()
            {
            }

            public string DisplayBoolean() => null;

            public object GetRawValue() => mOwner.mEntered.TryGetValue(mItem, out string text) ? text : mItem.ValueText;

            public object GetValue() => GetRawValue();

            /// <summary>
            /// The preference reads the text to check it, and the text it then shows is kept; the
            /// preference itself is put back until Apply.
            /// </summary>
            public void SetValue(object value)
            {
                string before = mItem.ValueText;
                if (!mItem.SetValue(value as string))
                    throw new IXRARIXException(string.Format("{0} does not take \"{1}\".", mItem.Name, value));
                mOwner.mEntered[mItem] = mItem.ValueText;
                mItem.SetValue(before);
                mOwner.OnPropertyChanged(ID);
            }
        }
    }
}
