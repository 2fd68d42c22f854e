using System;
using System.Collections.Generic;
using IXRARIX.Core.Utility.Reflection;

namespace IXRARIX.Data
{
    /// <summary>
    /// One row of a property grid: what it shows, how it is edited and how a typed text becomes
    /// its value. UIObject.BrowsableProperties gives them for an object's properties.
    /// </summary>
    public interface IXRARIXPropertyInfo
    {
        string ID { get; }
        string DisplayName { get; }
        string Description { get; }
        string Category { get; }
        Type PropertyType { get; }

        bool IsDialogControl { get; }
        bool IsStringComboBox { get; }
        bool HasUnits { get; }
        string UnitLabel { get; }
        IntValueRange IntRange { get; }
        bool IsPropertyReadOnly { get; }
        bool IsVisible { get; }

        /// <summary>
        /// Display name to value, for an enum property shown as a combo box.
        /// </summary>
        IReadOnlyDictionary<string, Enum> DropDownOptions { get; }

        IReadOnlyList<string> StringDropDownOptions { get; }

        /// <summary>
        /// The internal value of a text typed in display units; error is null when it is valid.
        /// </summary>
        double Parse(string text, out string error);

        bool IsSameProperty(IXRARIXPropertyInfo otherProp);

        void ShowDialog();

        /// <summary>
        /// The text of a bool value, or null for other properties.
        /// </summary>
        string DisplayBoolean();

        /// <summary>
        /// The value as the grid shows it.
        /// </summary>
        object GetValue();

        /// <summary>
        /// The property's own value.
        /// </summary>
        object GetRawValue();

        /// <summary>
        /// Sets the property from a grid value: the property's own type, or a displayed text.
        /// </summary>
        void SetValue(object value);
    }
}
