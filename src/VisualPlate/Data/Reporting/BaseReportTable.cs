using IXRARIX.Data.Report;

namespace IXRARIX.VisualPlate.Data.Reporting
{
    /// <summary>
    /// A table of a VisualPlate report: it fills its rows from an IProgramTextReport.
    /// </summary>
    public abstract class BaseReportTable : ReportTable
    {
        #region Constructor

        protected BaseReportTable(string title, TableGroup group, bool isPrimary)
            : base(title, group, isPrimary)
        {
        }

        #endregion

        #region Methods and Properties

        protected sealed override bool FillRows(ITextReport r, bool t) => GenerateTable((IProgramTextReport)r, t);

        /// <summary>
        /// Adds the rows (with testOnly only tells whether there would be any).
        /// </summary>
        protected abstract bool GenerateTable(IProgramTextReport report, bool testOnly);

        /// <summary>
        /// Whether the project holds what the table reports.
        /// </summary>
        public abstract bool IsAvailableForProject(IReadOnlyProject project);

        /// <summary>
        /// Whether the rows are taken at MemberResultLocations points along each member.
        /// </summary>
        public virtual bool UsesMemberResultLocations => false;

        #endregion
    }
}
