/*
 * Holds the three settings of an ExtremeFilter as settable properties for editing, with attributes
 * that group them under one category in a property grid; ExtremeFilter.ToBuilder fills one, and
 * ToImmutable turns the edited values back into a filter.
 */
using System.ComponentModel;

namespace IXRARIX.Data.Report
{
    /// <summary>
    /// The editable form of an ExtremeFilter, for the property grid.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class ExtremeFilterBuilder : UIObject
    {
        [Category("Selected Table")]
        [DisplayName("Show Extremes")]
        [Description("None shows every row. High or Low shows only the rows holding the extremes of the columns that allow them.")]
        public ExtremeType Type { get; set; }

        [Category("Selected Table")]
        [DisplayName("Extremes Included")]
        [Description("Which extremes of each column are kept. Extreme is the value farthest from zero (High) or nearest to it (Low).")]
        public Included Included { get; set; }

        [Category("Selected Table")]
        [DisplayName("Extremes Scope")]
        [Description("Extremes of the whole table, or of each object's rows.")]
        public Scope Scope { get; set; }

        /// <summary>
        /// Each call makes a new filter, so filters already handed out keep their values while the
        /// builder is edited further.
        /// </summary>
        public ExtremeFilter ToImmutable() => new ExtremeFilter(Type, Included, Scope);
    }
}
