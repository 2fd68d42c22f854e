/*
 * Presents several property rows that describe the same property as a single row, so they can be
 * edited together. Name, type, units, options, parsing and dialog come from the first row.
 * Read-only and visibility combine over all the rows. Values show only when every row agrees, and
 * a new value is written to each row in turn.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IXRARIX.Core.Utility.Reflection;
using IXRARIX.Data;

namespace IXRARIX.UI.Inspector
{
    /// <summary>
    /// One row standing for the same row of several objects: it shows their shared value, or
    /// nothing when they differ, and an edit sets them all.
    /// </summary>
    internal sealed class MergedPropertyInfo : IXRARIXPropertyInfo
    {
        private readonly IReadOnlyList<IXRARIXPropertyInfo> mRows;

        public MergedPropertyInfo(IReadOnlyList<IXRARIXPropertyInfo> rows)
        {
            mRows = rows;
        }

        /// <summary>
        /// Indexes the first row, so every member that uses it needs at least one row.
        /// </summary>
        private IXRARIXPropertyInfo First => mRows[0];

        public string ID => First.ID;
        public string DisplayName => First.DisplayName;
        public string Description => First.Description;
        public string Category => First.Category;
        public Type PropertyType => First.PropertyType;
        public bool IsDialogControl => First.IsDialogControl;
        public bool IsStringComboBox => First.IsStringComboBox;
        public bool HasUnits => First.HasUnits;
        public string UnitLabel => First.UnitLabel;
        public IntValueRange IntRange => First.IntRange;
        /// <summary>
        /// A single read-only row makes the merged row read-only, and a single hidden row hides it.
        /// </summary>
        public bool IsPropertyReadOnly => mRows.Any(r => r.IsPropertyReadOnly);
        public bool IsVisible => mRows.All(r => r.IsVisible);
        public IReadOnlyDictionary<string, Enum> DropDownOptions => First.DropDownOptions;
        public IReadOnlyList<string> StringDropDownOptions => First.StringDropDownOptions;

        public double Parse(string text, out string error) => First.Parse(text, out error);

        public bool IsSameProperty(IXRARIXPropertyInfo otherProp) => First.IsSameProperty(otherProp);

        public void ShowDialog() => First.ShowDialog();

        public string DisplayBoolean() => Shared(r => r.DisplayBoolean());

        /// <summary>
        /// When the rows differ, Shared gives null, which shows here as an empty string; e.g.
        /// values 5, 5 and 7 give empty text.
        /// </summary>
        public object GetValue() => Shared(r => r.GetValue()) ?? string.Empty;

        public object GetRawValue() => Shared(r => r.GetRawValue());

        public void SetValue(object value)
        {
            foreach (IXRARIXPropertyInfo row in mRows)
                row.SetValue(value);
        }

        /// <summary>
        /// Reads the first row's value and returns it only if every row's value equals it by
        /// Equals, else null.
        /// </summary>
        private TValue Shared<TValue>(Func<IXRARIXPropertyInfo, TValue> read) where TValue : class
        {
            TValue value = read(First);
            return mRows.All(r => Equals(read(r), value)) ? value : null;
        }
    }
}
