using System.Windows;
using System.Linq;
using IXRARIX.Core.Geometry;
using IXRARIX.Data;
using IXRARIX.Data.UI;
using System.Collections.Generic;
using IXRARIX.UI.Inspector;
using IXRARIX.Core.Units;
using IXRARIX.Core.Utility;
using System;
using System.ComponentModel;
using IXRARIX.Core.Utility.Reflection;

namespace IXRARIX.UI.Dialogs
{
    public partial class CustomColumnLines
    {
        ///////////////////////////////////////////////////////////////////////////
        // Public                                                                //
        ///////////////////////////////////////////////////////////////////////////

        /// <summary>
        /// Opens a dialog window for the user to insert new column lines.
        /// </summary>
        /// <param name="columnLines">Column line controller associated with the project design.</param>
        /// <returns>The generated lines no matter the type. Empty if the user cancels.</returns>
        public static IEnumerable<ColumnLineXY> GetLines(ColumnLines columnLines)
        {
            CustomColumnLines dialog = new CustomColumnLines(columnLines);
            // ShowDialog returns bool?, and only an explicit true counts as confirmation. False
            // and null both fall through to the empty result.
            if (dialog.ShowDialog() is true)
                return dialog.Result();
            // A cancelled dialog returns an empty sequence rather than null, so callers can
            // enumerate it directly.
            return Enumerable.Empty<ColumnLineXY>();
        }

        ///////////////////////////////////////////////////////////////////////////
        // Internal                                                              //
        ///////////////////////////////////////////////////////////////////////////

        readonly ColumnLines mColumnLines;

        /// <summary>
        /// Dialog constructor
        /// </summary>
        /// <param name="columnLines">Column line controller associated with the project design.</param>
        private CustomColumnLines(ColumnLines columnLines)
        {
            // The owner must be set before showing, so that CenterOwner has a window to centre on
            // and the dialog stays above the main window.
            Owner = Application.Current.MainWindow;
            mColumnLines = columnLines;
            InitializeComponent();
            // The dialog keeps no direct reference to its input object. DialogInfo reads it back
            // through the inspector, so the inspector must stay a SingleInspector over a
            // UICustomColumnLines.
            mColumnLineInspector.Inspector = new SingleInspector(new UICustomColumnLines());
            mColumnLineInspector.NameWidth = 150;
        }

        /// <summary>
        /// Gets a collection of all created column line information depending on the layout type.
        /// </summary>
        /// <returns>Collection of all created column line information.</returns>
        private IEnumerable<ColumnLineXY> Result()
        {
            // Any layout other than Regular is treated as irregular here. CheckDataForErrors has
            // already rejected values outside the enum.
            if (DialogInfo.Layout == LayoutType.Regular)
                return GetRegularLines();
            return GetIrregularLines();
        }

        /// <summary>
        /// The dialog information., from the Inspector.
        /// </summary>
        private UICustomColumnLines DialogInfo { get => (mColumnLineInspector.Inspector as SingleInspector)?.Single as UICustomColumnLines; }

        /// <summary>
        /// The regular column line UI object.
        /// </summary>
        private UIRegularColumnLines RegularLines => DialogInfo?.RegularColumnLines;

        /// <summary>
        /// The irregular column line UI object.
        /// </summary>
        private UIIrregularColumnLines IrregularLines => DialogInfo?.IrregularColumnLines;

        /// <summary>
        /// Event handler to parse the input and close the window if the user would like.
        /// </summary>
        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            string error = CheckDataForErrors();
            if (error != null)
            {
                MessageBoxLink.ShowWarning(error, Title);
                return;
            }

            // CheckDataForErrors already reports a null DialogInfo. This guard keeps Result() from
            // being reached without inspector data.
            if (DialogInfo is null)
                return;

            // Result() is an iterator, so this check builds the lines once and GetLines builds
            // them again after the dialog closes. The dialog closes only if at least one generated
            // line passes IsValid against the existing grid lines. IsValid returns null for a
            // valid line, not true.
            if (!Result().Any(cl => cl.IsValid(mColumnLines.GridLines) == null))
            {
                MessageBoxLink.ShowWarning("No valid column lines were generated. Must have at least one unique position.", Title);
                return;
            }

            // Setting DialogResult closes the modal dialog and makes ShowDialog return true.
            DialogResult = true;
        }

        /// <summary>
        /// Event handler to close the window the user cancels the window.
        /// </summary>
        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult to false closes the dialog, and GetLines then returns an empty
            // sequence.
            DialogResult = false;
        }
        
        /// <summary>
        /// Checks all data before returning.
        /// </summary>
        /// <returns>Null if no issues, otherwise an error string to display.</returns>
        private string CheckDataForErrors()
        {
            // && binds tighter than ||, so each direction is checked on its own: its spacing must
            // be non-zero only when it has more than one line. A single line, or none, may keep
            // zero spacing.
            return (DialogInfo?.Layout) switch
            {
                //Regular
                LayoutType.Regular => (RegularLines.HorizontalCount > 1 && RegularLines.HorizontalSpacing.IsZero() || RegularLines.VerticalCount > 1 && RegularLines.VerticalSpacing.IsZero())
                        ? "Spacing cannot be zero if the count is greater than one."
                        : null,
                //Every irregular lines is valid (have to have 2 and will set new default if needed) 
                LayoutType.Irregular => null,
                //Not valid if we are null
                null => "Invalid dialog result.",
                //Added new enumeration value
                _ => throw new IXRARIXException("Added a new LayoutType."),
            };
        }

        /// <summary>
        /// Get the generated regular column lines from the input.
        /// </summary>
        /// <returns>The generated regular column lines from the input.</returns>
        private IEnumerable<ColumnLineXY> GetRegularLines()
        {
            // Horizontal lines are placed at Y positions and run in the X direction. For start 10,
            // spacing 5 and count 3 they sit at Y = 10, 15 and 20. A count of 0 yields nothing.
            for (int i = 0; i < RegularLines.HorizontalCount; ++i)
                yield return new ColumnLineXY(new Point3D(0, RegularLines.HorizontalStartY + i * RegularLines.HorizontalSpacing), 120,
                    ColumnLineXY.ETGridLineXYDir.X, NextHorizontalName(), mColumnLines);
            // Vertical lines are placed at X positions and run in the Y direction. All horizontal
            // lines are produced before any vertical ones.
            for (int i = 0; i < RegularLines.VerticalCount; ++i)
                yield return new ColumnLineXY(new Point3D(RegularLines.VerticalStartX + i * RegularLines.VerticalSpacing, 0), 120,
                    ColumnLineXY.ETGridLineXYDir.Y, NextVerticalName(), mColumnLines);
        }

        /// <summary>
        /// Get the generated irregular column lines from the input.
        /// </summary>
        /// <returns>The generated irregular column lines from the input.</returns>
        private IEnumerable<ColumnLineXY> GetIrregularLines()
        {
            // Distinct drops repeated positions within one direction. Several new entries left at
            // their padded zero therefore collapse into a single line at 0. Dictionary order
            // follows the insertion order of Y1, Y2 and so on, so names are given in entry order.
            foreach (double p in IrregularLines.HorizontalLocations.Values.Distinct())
                yield return new ColumnLineXY(new Point3D(0, p), 120, ColumnLineXY.ETGridLineXYDir.X,
                    NextHorizontalName(), mColumnLines);
            foreach (double p in IrregularLines.VerticalLocations.Values.Distinct())
                yield return new ColumnLineXY(new Point3D(p, 0), 120, ColumnLineXY.ETGridLineXYDir.Y,
                    NextVerticalName(), mColumnLines);
        }

        /// <summary>
        /// Get the next horizontal column line name.
        /// </summary>
        private string NextHorizontalName()
        {
            // The names are bijective base-26 with no zero digit: 1 -> A, 26 -> Z, 27 -> AA, 28 ->
            // AB.
            string ToExcelColumnName(int number)
            {
                string name = "";
                while (number > 0)
                {
                    // Subtracting 1 first maps 1..26 onto 0..25, so Z comes out as a letter and
                    // not as a carry. For 28 the remainder is 27 % 26 = 1, which gives 'B'.
                    int remainder = (number - 1) % 26;
                    char letter = (char)(remainder + 'A');
                    name = letter + name;
                    // This removes the digit just written before shifting. For 28 that is (28 - 2)
                    // / 26 = 1, and the next pass gives 'A', so the result is "AB".
                    number = (number - (remainder + 1)) / 26;
                }
                return name;
            }
            // The name is taken from the controller's count at the moment each line is produced,
            // because the iterator runs lazily. The name therefore depends on the controller's
            // state when the sequence is enumerated, not when the dialog was filled in.
            return ToExcelColumnName(mColumnLines.HorizontalLineCount + 1);
        }

        /// <summary>
        /// Get the next vertical column line name.
        /// </summary>
        private string NextVerticalName()
        {
            // Vertical lines are numbered, while horizontal lines use letters. The number follows
            // the controller's current vertical count.
            return (mColumnLines.VerticalLineCount + 1).ToString();
        }

        /// <summary>
        /// Available layout types.
        /// </summary>
        private enum LayoutType { Regular, Irregular }

        /// <summary>
        /// UI object for general information.
        /// </summary>
        private class UICustomColumnLines : UIObject
        {
            /// <summary>
            /// Matches the LayoutType and displayed names.
            /// </summary>
            private static readonly Lazy<IReadOnlyDictionary<string, Enum>> mLayoutTypeMap =
                    MakeLazyMap(EnumHelpers.EnumerateEnum<LayoutType>(), s => s.GetNiceName());

            /// <summary>
            /// Constructor
            /// </summary>
            public UICustomColumnLines()
            {
                // Both input sets exist from the start, so switching the layout type only changes
                // which one is visible and keeps values already entered in the other.
                RegularColumnLines = new UIRegularColumnLines();
                IrregularColumnLines = new UIIrregularColumnLines();
            }

            /// <summary>
            /// The type of layout to create the lines with.
            /// </summary>
            [Category("General"), DisplayName("Layout Type"),
             Description("The type of Custom Column Line layout to create.")]
            public LayoutType Layout { get; set; }

            /// <summary>
            /// The regular layout input data.
            /// </summary>
            public UIRegularColumnLines RegularColumnLines { get; set; }

            /// <summary>
            /// The irregular layout input data.
            /// </summary>
            public UIIrregularColumnLines IrregularColumnLines { get; set; }

            /// <summary>
            /// Only show the in-use types.
            /// </summary>
            /// <param name="propertyName">Name of the property.</param>
            /// <param name="categoryName">Name of the property's category.</param>
            public override bool Visible(string propertyName, string categoryName)
                => propertyName switch
                {
                    nameof(RegularColumnLines) => Layout is LayoutType.Regular,
                    nameof(IrregularColumnLines) => Layout is LayoutType.Irregular,
                    _ => base.Visible(propertyName, categoryName)
                };

            /// <summary>
            /// Matches the LayoutType and displayed names.
            /// </summary>
            public override IReadOnlyDictionary<string, Enum> EnumConverter(string propertyName)
                => propertyName switch
                {
                    nameof(Layout) => mLayoutTypeMap.Value,
                    _ => base.EnumConverter(propertyName),
                };
        }

        /// <summary>
        /// UI object for regular column lines.
        /// </summary>
        private class UIRegularColumnLines : UIObject
        {
            /// <summary>
            /// The number of horizontal lines to create.
            /// </summary>
            [Category("Horizontal Lines"), DisplayName("Count"),
             Description("The total number of horizontal column lines to create."),
             IntValueRange(10, 0)]
            public int HorizontalCount { get; set; }

            /// <summary>
            /// The starting value of the horizontal lines.
            /// </summary>
            [Category("Horizontal Lines"), DisplayName("Start Y"),
             Description("The starting location for the group of column lines."),
             Units(ETUnit.LENGTH_LARGE_UNIT)]
            public double HorizontalStartY { get; set; }

            /// <summary>
            /// The spacing between each horizontal line.
            /// </summary>
            [Category("Horizontal Lines"), DisplayName("Spacing"),
             Description("The spacing between column lines."),
             Units(ETUnit.LENGTH_LARGE_UNIT, ETUnitRange.NOT_ZERO_VALUE)]
            public double HorizontalSpacing { get; set; }

            /// <summary>
            /// The ending value of the horizontal line group.
            /// </summary>
            [Category("Horizontal Lines"), DisplayName("End Y"),
             Description("The ending location for the group of column lines."),
             Units(ETUnit.LENGTH_LARGE_UNIT)]
            public double HorizontalEndY => HorizontalStartY + (HorizontalCount - 1) * HorizontalSpacing;

            /// <summary>
            /// The number of vertical lines to create.
            /// </summary>
            [Category("Vertical Lines"), DisplayName("Count"),
             Description("The total number of vertical column lines to create."),
             IntValueRange(10, 0)]
            public int VerticalCount { get; set; }

            /// <summary>
            /// The starting value of the vertical lines.
            /// </summary>
            [Category("Vertical Lines"), DisplayName("Start X"),
             Description("The starting location for the group of column lines."),
             Units(ETUnit.LENGTH_LARGE_UNIT)]
            public double VerticalStartX { get; set; }

            /// <summary>
            /// The spacing between each vertical line.
            /// </summary>
            [Category("Vertical Lines"), DisplayName("Spacing"),
             Description("The spacing between column lines."),
             Units(ETUnit.LENGTH_LARGE_UNIT, ETUnitRange.NOT_ZERO_VALUE)]
            public double VerticalSpacing { get; set; }

            /// <summary>
            /// The ending value of the vertical line group.
            /// </summary>
            [Category("Vertical Lines"), DisplayName("End X"),
             Description("The ending location for the group of column lines."),
             Units(ETUnit.LENGTH_LARGE_UNIT)]
            public double VerticalEndX => VerticalStartX + (VerticalCount - 1) * VerticalSpacing;

            /// <summary>
            /// Only show certain properties based on the location counters.
            /// </summary>
            /// <param name="propertyName">Name of the property.</param>
            /// <param name="categoryName">Name of the property's category.</param>
            public override bool Visible(string propertyName, string categoryName)
                => propertyName switch
                {
                    nameof(HorizontalStartY) => HorizontalCount > 0,
                    nameof(HorizontalSpacing) => HorizontalCount > 1,
                    nameof(HorizontalEndY) => HorizontalCount > 0,
                    nameof(VerticalStartX) => VerticalCount > 0,
                    nameof(VerticalSpacing) => VerticalCount > 1,
                    nameof(VerticalEndX) => VerticalCount > 0,
                    _ => base.Visible(propertyName, categoryName)
                };
        }

        /// <summary>
        /// UI object for irregular column lines.
        /// </summary>
        private class UIIrregularColumnLines : UIObject
        {
            /// <summary>
            /// These counts must always equal the lengths of the matching location lists. The
            /// Locations getters index the lists up to the count.
            /// </summary>
            private int mHCount;
            private int mVCount;
            private List<double> mHLocations;
            private List<double> mVLocations;

            /// <summary>
            /// Constructor
            /// </summary>
            public UIIrregularColumnLines()
            {
                // The lists start empty, which matches the initial counts of zero.
                mHLocations = new List<double>();
                mVLocations = new List<double>();
            }

            /// <summary>
            /// The number of horizontal lines to create.
            /// </summary>
            [Category("Horizontal Lines"), DisplayName("Count"), Description("The total number " +
             "of horizontal column lines to create."), IntValueRange(10, 0)]
            public int HorizontalCount { get => mHCount; set { if (mHCount != value) ModifyLocations(mHLocations, mHCount = value); InvalidateCategories(); } }

            /// <summary>
            /// Location of the horizontal lines to create.
            /// </summary>
            [Category("Horizontal Lines"), DisplayName("HorizontalLocations"),
             Description("The location of the horizontal column line."), Units(ETUnit.LENGTH_LARGE_UNIT)]
            public Dictionary<string, double> HorizontalLocations
            { get { var d = new Dictionary<string, double>(); for (int i = 0; i < mHCount; ++i) d.Add(DisplayKey("Y", i), mHLocations[i]); return d; } }

            /// <summary>
            /// The number of vertical lines to create.
            /// </summary>
            [Category("Vertical Lines"), DisplayName("Count"), Description("The total number " +
             "of vertical column lines to create."), IntValueRange(10, 0)]
            public int VerticalCount { get => mVCount; set { if (mVCount != value) ModifyLocations(mVLocations, mVCount = value); InvalidateCategories(); } }

            /// <summary>
            /// Location of the vertical lines to create.
            /// </summary>
            [Category("Vertical Lines"), DisplayName("VerticalLocations"),
             Description("The location of the vertical column line."), Units(ETUnit.LENGTH_LARGE_UNIT)]
            public Dictionary<string, double> VerticalLocations
            { get { var d = new Dictionary<string, double>(); for (int i = 0; i < mVCount; ++i) d.Add(DisplayKey("X", i), mVLocations[i]); return d; } }

            /// <summary>
            /// Get the display key string.
            /// </summary>
            /// <param name="label">The label.</param>
            /// <param name="i">0-Indexed value.</param>
            /// <returns>The display key string.</returns>
            private string DisplayKey(string label, int i) => label + $"{i + 1} =";

            /// <summary>
            /// Parse the key.
            /// </summary>
            /// <param name="key">The key.</param>
            /// <param name="i">The 1-Indexed value.</param>
            /// <returns>True if the key is a valid key to be parsed, otherwise false.</returns>
            private bool ParseKey(string key, out int i) 
            {
                // Keys have the form built by DisplayKey, a one-character label, the digits, then
                // " =". For "Y12 =" the length is 5, 5 - 3 = 2, and Substring(1, 2) gives "12". A
                // label longer than one character would shift this.
                int length = key.Length - 3; //exclude the label, '=', and the space character
                return int.TryParse(key.Substring(1, length), out i);
            }

            /// <summary>
            /// Set the dynamic values of the collection.
            /// </summary>
            /// <param name="propertyName">Name of the property.</param>
            /// <param name="key">The key to set.</param>
            /// <param name="value">The value of the key.</param>
            public override void SetDynamicValue(string propertyName, string key, object value)
            {
                switch (propertyName)
                {
                    case nameof(HorizontalLocations):
                        // The parsed index is 1-based to match DisplayKey, so it is reduced by one
                        // to index the list. The value must be a boxed double for the cast.
                        if (ParseKey(key, out int h))
                            mHLocations[h - 1] = (double)value;
                        break;

                    case nameof(VerticalLocations):
                        if (ParseKey(key, out int v))
                            mVLocations[v - 1] = (double)value;
                        break;

                    default:
                        base.SetDynamicValue(propertyName, key, value);
                        break;
                }
            }

            /// <summary>
            /// Helper function to modify the collection.
            /// </summary>
            /// <param name="toModify">The collection to modify.</param>
            /// <param name="newCount">The count for the target collection.</param>
            private static void ModifyLocations(List<double> toModify, int newCount)
            {
                // This keeps the list length equal to the count, which the Locations getters rely
                // on when indexing. Growing pads with zero and shrinking drops entries from the
                // end, so positions already typed survive a count change.
                if (newCount == 0)
                    toModify.Clear();
                else if (toModify.Count < newCount)
                {
                    for (int i = toModify.Count; i < newCount; ++i)
                        toModify.Add(0);
                }
                else
                {
                    // This walks down from the current length and removes the last element each
                    // time until the length equals newCount.
                    for (int i = toModify.Count; i > newCount; --i)
                        toModify.RemoveAt(i - 1);
                }
            }
        }
    }
}
