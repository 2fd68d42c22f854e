using System;
using System.Collections.Generic;
using IXRARIX.Core.Utility;
using IXRARIX.Core.Engineering;
using IXRARIX.Data.Load;
using IXRARIX.Data.Shapes;
using IXRARIX.Data.Annotations;
using IXRARIX.Data.Report.ReportMapping;
using IXRARIX.Data.Materials;
using IXRARIX.Core.Units;

namespace IXRARIX.Data.Report
{
    /// <summary>
    /// Interface is used to describe a model's text report, which is an ordered list of report tables.
    /// Most notably stores select report tables, filters, and other report settings
    /// </summary>
    public interface ITextReport
    {
        /// <summary>
        /// Name of the report, usually based on customer and member loc/id.
        /// </summary>
        string Name { get; }
        /// <summary>
        /// Determines when a report is saved the it is a custom report while it is worked on, but saved as a customer or IXRARIX style report maker.
        /// </summary>
        ReportStatus Status { get; }
        /// <summary>
        /// Mirrors Status being CustomerStyle.
        /// </summary>
        bool IsCustomerStyle { get; }
        /// <summary>
        /// Returns the object relate filters between showing the report for all objects, only selected objects
        /// Does not connect with name filters
        /// </summary>
        ModelObjectFilter Filter<T>();
        /// <summary>
        /// Each object has a text filter to show or ignore. Can be empty. Separate different name filters by ';' 
        /// </summary>
        string NameFilterString<T>();
        /// <summary>
        /// Unnamed objects respond to a ShowSelected/ShowAll filter.
        /// </summary>
        UnnamedObjectFilter UnnamedFilter<T>();
        /// <summary>
        /// Restricts the service cases reported. An empty list applies no name filter.
        /// </summary>
        IReadOnlyList<string> ServiceCaseNameFilter { get; }
        /// <summary>
        /// Same rule as above, for result cases.
        /// </summary>
        IReadOnlyList<string> ResultCaseNameFilter { get; }

        /// <summary>
        /// Every table that could be chosen. IncludedTables holds those chosen, in print order.
        /// </summary>
        IReadOnlyList<IReportTable> AvailableTables { get; }
        IReadOnlyList<IReportTable> IncludedTables { get; }
        /// <summary>
        /// True when included tables need Generate before printing.
        /// </summary>
        bool NeedsGeneration { get; }
        IReportTable SelectedTable { get; }

        /// <summary>
        /// Tells whether an object type can be filtered in this report.
        /// </summary>
        bool ContainsFilterableType(Type t);
        /// <summary>
        /// True when any included table is narrower than Full and can share a line.
        /// </summary>
        bool HasSideBySideTables { get; }
        /// <summary>
        /// Joins the included tables' delimited text.
        /// </summary>
        string AsDelimitedText(char delim);
        /// <summary>
        /// Determines whether or not to show given object in reports/model workspaces.
        /// </summary>
        bool Show<T>(T obj) where T : BaseData;
    }
}
