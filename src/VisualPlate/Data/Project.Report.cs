using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;
using IXRARIX.Data.Report;
using IXRARIX.VisualPlate.Data.Reporting;

namespace IXRARIX.VisualPlate.Data
{
    /// <summary>
    /// The project's report: its tables, filters and settings, kept in the project file's Reports
    /// part as a report style.
    /// </summary>
    public partial class Project : IReadOnlyProject
    {
        private const string cReportElement = "Report";

        private TextReport mReport;

        /// <summary>
        /// The report the report view shows; a new project's has no tables.
        /// </summary>
        public TextReport Report
        {
            get
            {
                if (mReport == null)
                    mReport = new TextReport(this, ReportStatus.ProjectReport);
                return mReport;
            }
            set { mReport = value; }
        }

        bool IReadOnlyProject.IsModelFreeFromProblems(List<string> errors, List<string> warnings) =>
            IsModelFreeFromProblems(Model, LoadManager, Criteria, errors, warnings);

        partial void WriteReports(BinaryWriter writer) => writer.Write(Report.WriteStyle(cReportElement).ToString(SaveOptions.DisableFormatting));

        partial void ReadReports(BinaryReader reader, ReadReference references)
        {
            mReport = new TextReport(this, ReportStatus.ProjectReport);
            mReport.ReadStyle(XElement.Parse(reader.ReadString()));
        }
    }
}
