/*
 * Defines the rows of the project status list. The abstract StatusItem holds a row's text, control
 * name, tooltip and report tables, and its helpers turn a StatusType into an icon, a font weight
 * and a colour. GenericItem, StabilityItem and AnalysisItem keep their display values in readonly
 * fields; GenericItem and AnalysisItem compute them once in their constructors. A row is
 * underlined and gets a hand cursor when it has something to open. GenericItem and AnalysisItem
 * each also keep one shared heading row.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using IXRARIX.Data.Report;
using IXRARIX.VisualPlate.Data.Stability;

namespace IXRARIX.VisualPlate.Controls
{
    /// <summary>
    /// Base of every status row. A row's look depends only on its StatusType and on whether it has
    /// tables or a control, so derived classes can fix it at construction using the protected
    /// helpers below.
    /// </summary>
    internal abstract class StatusItem
    {
        #region Fields

        private readonly string mName;
        private readonly string mControl;
        private readonly string mToolTip;
        private readonly IReadOnlyList<IReportTable> mTables;

        #endregion

        #region Constructors

        /// <summary>
        /// A null tables argument becomes an empty list, so Tables is never null and callers may
        /// call Any() on it directly; name, control and tooltip are kept as given, null included.
        /// </summary>
        internal StatusItem(string name, string control, string toolTip, IReadOnlyList<IReportTable> tables)
        {
            mName = name;
            mControl = control;
            mToolTip = toolTip;
            mTables = tables ?? ImmutableList<IReportTable>.Empty;
        }

        #endregion

        #region Properties

        public abstract StatusType StatusType { get; }

        /// <summary>
        /// The text shown in the list; the project status control also uses it to find which row
        /// was clicked, so rows are told apart by this text.
        /// </summary>
        public virtual string StatusText
        {
            get { return mName; }
        }

        public abstract string ImageName { get; }

        public abstract FontWeight FontWeight { get; }

        public abstract Brush StatusColor { get; }

        public abstract TextDecorationCollection Decorations { get; }

        public string Control
        {
            get { return mControl; }
        }

        public virtual string ToolTip
        {
            get { return mToolTip; }
        }

        public abstract Cursor Cursor { get; }

        public IReadOnlyList<IReportTable> Tables
        {
            get { return mTables; }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Chooses the row's text decorations; GenericItem and AnalysisItem call it in their
        /// constructors, after the base constructor has set Tables and Control.
        /// </summary>
        protected abstract TextDecorationCollection GetDecorations();

        /// <summary>
        /// Maps a status to a WPF pack URI of an application image; a separator has no icon. Any
        /// StatusType value not listed throws ArgumentOutOfRangeException, so building an item with
        /// a new enum value fails until it is added here.
        /// </summary>
        protected string GetImage(StatusType status)
        {
            switch (status)
            {
                case StatusType.Okay:
                    return "pack://application:,,,/Resources/200-ok2.png";
                case StatusType.Warning:
                    return "pack://application:,,,/Resources/202-exclamation.png";
                case StatusType.Failure:
                    return "pack://application:,,,/Resources/201-delete2.png";
                case StatusType.Seperator:
                    return null;
                default:
                    throw new ArgumentOutOfRangeException("status",
                        string.Format(Core.Properties.Resources.AddedANewEnumValue, "StatusType"));
            }
        }

        /// <summary>
        /// Failures and separator headings are bold; okay, warning and any other value fall through
        /// to normal weight.
        /// </summary>
        protected FontWeight GetFontWeight(StatusType status)
        {
            switch (status)
            {
                case StatusType.Failure:
                case StatusType.Seperator:
                    return FontWeights.Bold;
                default:
                    return FontWeights.Normal;
            }
        }

        /// <summary>
        /// Okay and any unlisted value are black; unlike GetImage, an unknown value does not throw
        /// here.
        /// </summary>
        protected Brush GetStatusColor(StatusType status)
        {
            switch (status)
            {
                case StatusType.Seperator:
                    return Brushes.MidnightBlue;
                case StatusType.Failure:
                    return Brushes.Red;
                case StatusType.Warning:
                    return Brushes.DarkGoldenrod;
                default:
                    return Brushes.Black;
            }
        }

        /// <summary>
        /// The hand cursor marks a clickable row. It is chosen only when the decorations equal
        /// TextDecorations.Underline, which the GetDecorations overrides return for linkable rows;
        /// the empty collection gives an arrow.
        /// </summary>
        protected Cursor GetCursor(TextDecorationCollection decorations)
        {
            return Equals(decorations, TextDecorations.Underline) ? Cursors.Hand : Cursors.Arrow;
        }

        #endregion
    }

    [SuppressMessage("Microsoft.StyleCop.CSharp.NamingRules", "SA1312:VariableNamesMustBeginWithLowerCaseLetter",
        Justification = "Reviewed. Suppression is OK here.")]
    internal sealed class GenericItem : StatusItem
    {
        #region Static Fields

        /// <summary>
        /// One heading row, built once for the type and reused by every list that shows it.
        /// </summary>
        private static readonly GenericItem mSeperator; 

        #endregion

        #region Fields

        private readonly StatusType mStatusType;
        private readonly string mImageName;
        private readonly FontWeight mFontWeight;
        private readonly Brush mStatusColor;
        private readonly TextDecorationCollection mDecorations;
        private readonly Cursor mCursor;

        #endregion

        #region Static Constructors

        static GenericItem()
        {
            // With null control and tables the heading has no underline and an arrow cursor; its
            // Seperator status gives no image, bold text and midnight blue.
            mSeperator = new GenericItem(StatusType.Seperator, "Model Status", null, null, null);
        }

        #endregion

        #region Properties

        [SuppressMessage("Microsoft.StyleCop.CSharp.NamingRules", "SA1300:ElementMustBeginWithUpperCaseLetter",
            Justification = "Reviewed. Suppression is OK here.")]
        public static GenericItem Seperator
        {
            get { return mSeperator; }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Order matters: mStatusType is set first because the StatusType property read by the Get
        /// calls returns it, and mDecorations before mCursor because GetCursor reads Decorations.
        /// For example, a Warning item with tables gets the warning icon, normal weight, dark
        /// goldenrod, underline and a hand cursor.
        /// </summary>
        public GenericItem(StatusType statusType, string name, string control, string toolTip, IReadOnlyList<IReportTable> tables)
            : base(name, control, toolTip, tables)
        {
            mStatusType = statusType;
            mImageName = GetImage(StatusType);
            mFontWeight = GetFontWeight(StatusType);
            mStatusColor = GetStatusColor(StatusType);
            mDecorations = GetDecorations();
            mCursor = GetCursor(Decorations);
        }

        #endregion

        #region Properties

        public override StatusType StatusType 
        {
            get { return mStatusType; }
        }

        public override string ImageName
        {
            get { return mImageName; }
        }

        public override FontWeight FontWeight
        {
            get { return mFontWeight; }
        }

        public override Brush StatusColor
        {
            get { return mStatusColor; }
        }

        public override TextDecorationCollection Decorations
        {
            get { return mDecorations; }
        }

        public override Cursor Cursor
        {
            get { return mCursor; }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Underlined when there are report tables to open or a non-empty control name to switch
        /// to; otherwise a new empty collection.
        /// </summary>
        protected override TextDecorationCollection GetDecorations()
        {
            return Tables.Any() || !string.IsNullOrEmpty(Control) ? TextDecorations.Underline : new TextDecorationCollection();
        }

        #endregion
    }
    [SuppressMessage("Microsoft.StyleCop.CSharp.NamingRules", "SA1312:VariableNamesMustBeginWithLowerCaseLetter",
        Justification = "Reviewed. Suppression is OK here.")]
    internal sealed partial class StabilityItem : StatusItem
    {
        #region Fields

        private readonly StatusType mStatusType;
        private readonly string mImageName;
        private readonly FontWeight mFontWeight;
        private readonly Brush mStatusColor;
        private readonly TextDecorationCollection mDecorations;
        private readonly Cursor mCursor;

        #endregion

        #region Properties

        public override StatusType StatusType
        {
            get { return mStatusType; }
        }

        public override string ImageName
        {
            get { return mImageName; }
        }

        public override FontWeight FontWeight
        {
            get { return mFontWeight; }
        }

        public override Brush StatusColor
        {
            get { return mStatusColor; }
        }

        public override TextDecorationCollection Decorations
        {
            get { return mDecorations; }
        }

        public override Cursor Cursor
        {
            get { return mCursor; }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Unlike generic and analysis rows, only report tables make a stability row underlined;
        /// its control name is not considered.
        /// </summary>
        protected override TextDecorationCollection GetDecorations()
        {
            return Tables.Any() ? TextDecorations.Underline : new TextDecorationCollection();
        }

        /// <summary>
        /// Unavailable and failed both become Failure, so either one ends the status list at this
        /// row; an unlisted CurrentStatus throws rather than taking a default status.
        /// </summary>
        private static StatusType MapStabilityStatus(CurrentStatus status)
        {
            switch (status)
            {
                case CurrentStatus.UNAVAILABLE:
                case CurrentStatus.FAILED:
                    return StatusType.Failure;
                case CurrentStatus.COMPLETED:
                    return StatusType.Okay;
                case CurrentStatus.WARNING:
                    return StatusType.Warning;
                default:
                    throw new ArgumentOutOfRangeException("status", status,
                        string.Format(Core.Properties.Resources.AddedANewEnumValue, "CurrentStatus"));
            }
        }

        #endregion
    }

    [SuppressMessage("Microsoft.StyleCop.CSharp.NamingRules", "SA1312:VariableNamesMustBeginWithLowerCaseLetter",
        Justification = "Reviewed. Suppression is OK here.")]
    internal sealed class AnalysisItem : StatusItem
    {
        #region Static Fields

        private static readonly AnalysisItem mSeperator;

        #endregion Static Fields

        #region Fields

        private readonly StatusType mStatusType;
        private readonly string mImageName;
        private readonly FontWeight mFontWeight;
        private readonly Brush mStatusColor;
        private readonly TextDecorationCollection mDecorations;
        private readonly Cursor mCursor;

        #endregion Fields

        #region Constructors

        static AnalysisItem()
        {
            // Built like GenericItem's heading, with no control and no tables, so it is plain,
            // bold and has no icon.
            mSeperator = new AnalysisItem(StatusType.Seperator, "FEA Results", null, null, null);
        }

        /// <summary>
        /// Same order as GenericItem: status first, then the values derived from it, and
        /// decorations before the cursor that depends on them.
        /// </summary>
        public AnalysisItem(StatusType statusType, string name, string control, string toolTip, IReadOnlyList<IReportTable> tables)
            : base(name, control, toolTip, tables)
        {
            mStatusType = statusType;
            mImageName = GetImage(StatusType);
            mFontWeight = GetFontWeight(StatusType);
            mStatusColor = GetStatusColor(StatusType);
            mDecorations = GetDecorations();
            mCursor = GetCursor(Decorations);
        }

        #endregion Constructors

        #region Properties

        [SuppressMessage("Microsoft.StyleCop.CSharp.NamingRules", "SA1300:ElementMustBeginWithUpperCaseLetter",
            Justification = "Reviewed. Suppression is OK here.")]
        public static AnalysisItem Seperator
        {
            get { return mSeperator; }
        }

        public override StatusType StatusType
        {
            get { return mStatusType; }
        }

        public override string ImageName
        {
            get { return mImageName; }
        }

        public override FontWeight FontWeight
        {
            get { return mFontWeight; }
        }

        public override Brush StatusColor
        {
            get { return mStatusColor; }
        }

        public override TextDecorationCollection Decorations
        {
            get { return mDecorations; }
        }

        public override Cursor Cursor
        {
            get { return mCursor; }
        }

        #endregion Properties

        #region Private Methods

        /// <summary>
        /// Analysis rows whose control is "Results View" are underlined even without tables, which
        /// is what makes them clickable.
        /// </summary>
        protected override TextDecorationCollection GetDecorations()
        {
            return Tables.Any() || !string.IsNullOrEmpty(Control) ? TextDecorations.Underline : new TextDecorationCollection();
        }

        #endregion Private Methods
    }
}
