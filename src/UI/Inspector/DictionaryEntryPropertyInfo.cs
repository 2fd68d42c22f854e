/*
 * Presents one key of a dictionary-valued property as an inspector row of its own. Its name, ID
 * and value type come from the key and the dictionary's value type, while description, category,
 * units and visibility are taken from the dictionary property. Reads look the key up in the
 * property's current dictionary on each call. Writes turn the entered text into the value type and
 * pass the result to the owner's SetDynamicValue rather than writing to the dictionary itself.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using IXRARIX.Core.Units;
using IXRARIX.Core.Utility;
using IXRARIX.Core.Utility.Reflection;
using IXRARIX.Data;

namespace IXRARIX.UI.Inspector
{
    /// <summary>
    /// The row of one entry of a dictionary property, named by its key; an edit goes to the owner's
    /// SetDynamicValue.
    /// </summary>
    internal sealed class DictionaryEntryPropertyInfo : IXRARIXPropertyInfo
    {
        private readonly UIObject mOwner;
        private readonly IXRARIXPropertyInfo mProperty;
        private readonly string mKey;

        public DictionaryEntryPropertyInfo(UIObject owner, IXRARIXPropertyInfo property, string key)
        {
            mOwner = owner;
            mProperty = property;
            mKey = key;
        }

        private UnitsAttribute Units => mOwner.UnitsAttribute(mProperty.ID);

        /// <summary>
        /// Each entry gets its own ID so that IsSameProperty and the inspector's row merging can
        /// tell entries apart; for example, property "Loads" with key "Dead" becomes "Loads[Dead]".
        /// </summary>
        public string ID => mProperty.ID + "[" + mKey + "]";
        public string DisplayName => mKey;
        public string Description => mProperty.Description;
        public string Category => mProperty.Category;
        public Type PropertyType => EntryType;
        public bool IsDialogControl => false;
        public bool IsStringComboBox => false;
        public bool HasUnits => mProperty.HasUnits;
        public string UnitLabel => mProperty.UnitLabel;
        public IntValueRange IntRange => null;
        public bool IsPropertyReadOnly => false;
        public bool IsVisible => mProperty.IsVisible;
        public IReadOnlyDictionary<string, Enum> DropDownOptions => null;
        public IReadOnlyList<string> StringDropDownOptions => null;

        private Type EntryType
        {
            get
            {
                Type type = mProperty.PropertyType;
                // For a generic dictionary such as Dictionary<string, double>, argument 1 is the
                // value type (double); a non-generic dictionary gives object.
                return type.IsGenericType ? type.GetGenericArguments()[1] : typeof(object);
            }
        }

        public double Parse(string text, out string error) => mProperty.Parse(text, out error);

        public bool IsSameProperty(IXRARIXPropertyInfo otherProp) => otherProp != null && otherProp.ID == ID;

        public void ShowDialog()
        {
        }

        public string DisplayBoolean() => null;

        /// <summary>
        /// Gives null when the property does not currently hold a dictionary.
        /// </summary>
        public object GetRawValue() => (mProperty.GetRawValue() as IDictionary)?[mKey];

        public object GetValue()
        {
            object value = GetRawValue();
            // A number with units is shown in the owner's unit for the whole property, without a
            // unit name, because the grid already adds the unit label to the row name.
            if (value is double number && Units != null)
                return Unit.show(Units.Unit, number, ETUnitFormat.NICE_UNIT, -1, ETShowUnit.NO_UNIT);
            return value;
        }

        public void SetValue(object value)
        {
            // Text is converted only when the entries are not strings. Doubles go through Parse,
            // so unit-aware input applies and a parse error becomes an IXRARIXException. Other
            // types use Convert.ChangeType, which can throw FormatException or similar, and
            // InspectorControl.Edit turns those into a warning.
            if (value is string text && EntryType != typeof(string))
            {
                if (EntryType != typeof(double))
                    value = Convert.ChangeType(text, EntryType);
                else
                {
                    double number = Parse(text, out string error);
                    if (error != null)
                        throw new IXRARIXException(error);
                    value = number;
                }
            }
            mOwner.SetDynamicValue(mProperty.ID, mKey, value);
        }
    }
}
