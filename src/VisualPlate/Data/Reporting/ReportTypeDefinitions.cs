using System;
using IXRARIX.VisualPlate.Data.Reporting.LoadTables;
using IXRARIX.VisualPlate.Data.Reporting.ModelTables;
using IXRARIX.VisualPlate.Data.Reporting.ProjectTables;
using IXRARIX.VisualPlate.Data.Reporting.ResultTables;

namespace IXRARIX.VisualPlate.Data.Reporting
{
    /// <summary>
    ///  Definitions for all table types
    /// </summary>
    public class ReportTypeDefinitions
    {
        #region Types

        /// <summary>
        /// Every table type a report style may use, and a full report: it takes all but the two
        /// summary tables, which it adds directly, and the table of contents. A graphic table is
        /// not among them: it is made with its picture, which a style does not keep.
        /// </summary>
        public static Type[] TableTypes = new Type[]
        {
            typeof(ModelSummaryTable),
            typeof(ProjectSettingsTable),
            typeof(WarningsTable),
            typeof(MemberMeshingErrorsTable),
            typeof(ServiceCaseTable),
            typeof(FactoredCombinationTable),
            typeof(AreaTable),
            typeof(VertexTable),
            typeof(PointSupportTable),
            typeof(LoadPointTable),
            typeof(LineSupportTable),
            typeof(LineStiffenerTable),
            typeof(PointLoadTable),
            typeof(LineLoadTable),
            typeof(UniformAreaLoadTable),
            typeof(LinearAreaLoadTable),
            typeof(ResultCaseTable),
            typeof(StaticsCheckTable),
            typeof(PlateGlobalForcesTable),
            typeof(PlateGlobalStressTable),
            typeof(PlateLocalDisplacementsTable),
            typeof(PointSupportResultTable),
            typeof(LineStiffenerStressTable),
            typeof(LineStiffenerDisplacementsTable),
            typeof(LineStiffenerForcesTable),
            typeof(TableOfContentsTable)
        };

        #endregion Types
    }
}
