using System;
using System.Text;
using IXRARIX.Data.Report;
using IXRARIX.VisualPlate.Data;

namespace IXRARIX.VisualPlate.Data.Reporting
{
    /// <summary>
    /// A table that provides a list of the tables currently in the report.
    /// This table is built dynamically prior to building the report.
    /// </summary>
    public class TableOfContentsTable : BaseReportTable
    {
        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public TableOfContentsTable()
            : base("Table of Contents", TableGroup.Project, false)
        {
            // The single column holds the whole list in one cell, and column headers are hidden.
            AddTableColumn("Table of Contents", true);
            ResetTableDefaults();

            // Disable column titles
            ShowColumnHeaders = false;
        }

        #endregion Constructor

        #region Properties

        /// <summary>
        /// Override for IReportTable.Description
        /// </summary>
        public override string Description
        {
            get { return "Provides a list of the tables currently in the report."; }
        }

        /// <summary>
        /// Clone (deep copy) myself into a new instance
        /// </summary>
        public override ReportTable CloneDefault()
        {
            return new TableOfContentsTable();
        }

        /// <summary>
        /// The type of object represented by the table (if the table were converted to a GraphicTable)
        /// </summary>
        public override Type DataType { get { return typeof(string); } }

        /// <summary>
        /// Actually generate the table
        /// </summary>
        protected override bool GenerateTable(IProgramTextReport report, bool testOnly)
        {
            // A test run always reports success. The contents can only be listed once the report's
            // included tables are known.
            if (testOnly)
            {
                return true;
            }

            StringBuilder toc = new StringBuilder();

            // This table is left out of its own listing. Each title is indented by five spaces and
            // put on its own line.
            foreach (IReportTable t in report.IncludedTables)
            {
                if (t != this)
                    toc.AppendLine("     " + t.Title);
            }
            // If no other table is included, the cell reads "None" instead of being empty.
            if (toc.Length == 0)
            {
                toc.AppendLine("     None");
            }

            // The entire list goes into one row and one cell rather than one row per table.
            AddRow().AddCell(0, toc.ToString());
            return true;
        }

        /// <summary>
        /// Returns true if this table could produce a valid report when run with data from the given project.
        /// if (returns true or throws an exception)
        ///     graphics tables throw GraphicsNotLoadedException when not loaded (running
        ///     in headless mode) and trying to generate the table
        /// else
        ///     if (returns false)
        ///         the requested data needed for the table is not present.
        /// </summary>
        public override bool IsAvailableForProject(IReadOnlyProject project)
        {
            return true;
        }

        #endregion Properties
    }
}
