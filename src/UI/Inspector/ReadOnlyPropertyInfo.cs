/*
 * A fixed, read-only property row whose text the owner supplies at construction and can replace
 * with UpdateValue. Every editing member is inert: there are no units, options or dialog, parsing
 * always fails and SetValue does nothing.
 */
using System;
using System.Collections.Generic;
using IXRARIX.Core.Utility.Reflection;
using IXRARIX.Data;

namespace IXRARIX.UI.Inspector
{
    /// <summary>
    /// A row that only shows a text the inspector sets, e.g. a total over the inspected objects.
    /// </summary>
    public class ReadOnlyPropertyInfo : IXRARIXPropertyInfo
    {
        private string mValue;

        public ReadOnlyPropertyInfo(string id, string displayName, string description, string category, string value)
        {
            ID = id;
            DisplayName = displayName;
            Description = description;
            Category = category;
            mValue = value;
        }

        public void UpdateValue(string value)
        {
            mValue = value;
        }

        public string ID { get; }
        public string DisplayName { get; }
        public string Description { get; }
        public string Category { get; }
        public Type PropertyType => typeof(string);
        public bool IsDialogControl => false;
        public bool IsStringComboBox => false;
        public bool HasUnits => false;
        public string UnitLabel => null;
        public IntValueRange IntRange => null;
        public bool IsPropertyReadOnly => true;
        public bool IsVisible => true;
        public IReadOnlyDictionary<string, Enum> DropDownOptions => null;
        public IReadOnlyList<string> StringDropDownOptions => null;

        /// <summary>
        /// This always fails: the error names the row, and the returned 0.0 carries no value.
        /// </summary>
        public double Parse(string text, out string error)
        {
            error = DisplayName + " cannot be changed.";
            return 0.0;
        }

        /// <summary>
        /// Rows match by ID alone, so two read-only rows with the same ID count as the same
        /// property.
        /// </summary>
        public bool IsSameProperty(IXRARIXPropertyInfo otherProp) => otherProp != null && otherProp.ID == ID;

        public void ShowDialog()
        {
        }

        public string DisplayBoolean() => null;

        /// <summary>
        /// Both the shown and the raw value are the stored text, unchanged.
        /// </summary>
        public object GetValue() => mValue;

        public object GetRawValue() => mValue;

        /// <summary>
        /// This is ignored, since the row's text changes only through UpdateValue.
        /// </summary>
        public void SetValue(object value)
        {
        }
    }
}
