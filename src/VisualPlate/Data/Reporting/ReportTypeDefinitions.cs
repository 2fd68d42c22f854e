using System;

namespace IXRARIX.VisualPlate.Data.Reporting
{
    /// <summary>
    ///  Definitions for all filter and table types
    /// </summary>
    public class ReportTypeDefinitions
    {
        #region Types

        /// <summary>
        /// Filter types known to the reporting code.
        /// </summary>
        internal static Type[] FilterTypes = new Type[]
        {
            typeof(NameFilter),
            typeof(MemberMaterialFilter),
            typeof(FEPlateFilter),
            typeof(IsolatedPlateFilter),
            typeof(GroupNumberFilter),
            typeof(MemberMinMaxFilter),
            typeof(ResultCaseFilter)
        };

        /// <summary>
        /// Every table type a report style may use. This is a superset of FullReport's list: it
        /// also covers the two summary tables, the table of contents and the graphic table, which
        /// FullReport adds directly or not at all.
        /// </summary>
        public static Type[] TableTypes = new Type[]
        {
            typeof(LoadResultTable),
            typeof(ModelTables.ModelSummaryTable),
            typeof(AllInputsTable),
            typeof(CalculationParameterTable),
            typeof(ProjectTables.ProjectSettingsTable),
            typeof(FEPlateTable),
            typeof(GenericPlateTable),
            typeof(IsolatedPlateTable),
            typeof(IsolatedBarTable),
            typeof(MaterialTable),
            typeof(CapTubeTable),
            typeof(BeamTable),
            typeof(LoadCaseTable),
            typeof(NodeTable),
            typeof(HullTable),
            typeof(StiffenerTable),
            typeof(LineStiffenerTable),
            typeof(ConstraintTable),
            typeof(SuperelementTable),
            typeof(SuperelementDetailsTable),
            typeof(FemTable),
            typeof(FemForceTable),
            typeof(FemStressTable),
            typeof(GenericResultTable),
            typeof(StiffenerStressTable),
            typeof(LineStiffenerStressTable),
            typeof(TableOfContentsTable),
            typeof(GraphicTable)
        };

        #endregion Types
    }
}
