/*
 * Defines report tables for the results and project sections, each derived from BaseReportTable.
 * Each constructor declares its columns in order and then calls ResetTableDefaults,
 * IsAvailableForProject decides from the project alone whether the table applies, and
 * GenerateTable walks the report's collections and adds rows. Cells are placed by a running index
 * that must follow the order in which the constructor added the columns. With testOnly set,
 * GenerateTable returns true as soon as a row would be written, and no row is added; otherwise its
 * result tells whether any row was written.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using IXRARIX.Core.Engineering.Results;
using IXRARIX.Core.Units;
using IXRARIX.Core.Utility;
using IXRARIX.Data;
using IXRARIX.Data.Report;

using IXRARIX.VisualPlate.Data.Loads;
using IXRARIX.VisualPlate.Data.Reporting;
using IXRARIX.VisualPlate.Data.Results;

namespace IXRARIX.VisualPlate.Data.Reporting.ResultTables
{
    /// <summary>
    /// Writes one row per line stiffener, result case and result location, giving the vertical
    /// global displacement at each sampled offset along the member.
    /// </summary>
    class LineStiffenerDisplacementsTable : BaseReportTable
    {
        public const string TitleString = "Line Stiffener Displacements";

        public LineStiffenerDisplacementsTable() : base(TitleString, TableGroup.Results, true)
        {
            this.AddTableColumn("Line Stiffener", true, false);
            this.AddTableColumn("Result Case", true, false);
            // Offset is a distance along the member in large length units, while the displacement
            // beside it uses small length units.
            this.AddTableColumn("Offset", ETUnit.LENGTH_LARGE_UNIT, true, false);
            this.AddTableColumn("Displacement", ETUnit.LENGTH_SMALL_UNIT, true, true);
            this.ResetTableDefaults();
        }

        public override String Description
        {
            get { return "Displays many rows per line stiffener (at offsets along length), per result case."; }
        }

        public override ReportTable CloneDefault()
        {
            return new LineStiffenerDisplacementsTable();
        }

        public override Type DataType
        {
            get { return typeof(LineStiffenerResult); }
        }

        public override Boolean UsesMemberResultLocations
        {
            get { return true; }
        }

        public override bool IsAvailableForProject(IReadOnlyProject project)
        {
            // Returns true when at least one result case holds any line stiffener result, even if
            // the report later filters every stiffener out.
            return project.Results.Any(rc => rc.LineStiffenerResults.Any());
        }

        /// <summary>
        /// Loops over result cases, then over each case's stiffener results, and keeps only those
        /// whose DataObject is among the report's selected line stiffeners, so the table can come
        /// back empty even when IsAvailableForProject was true.
        /// </summary>
        protected override bool GenerateTable(IProgramTextReport report, bool testOnly)
        {
            bool anythingPrinted = false;
            foreach(ResultCase rc in report.ResultCases)
            {
                foreach(LineStiffenerResult result in rc.LineStiffenerResults)
                {
                    if(report.LineStiffeners.Contains(result.DataObject))
                    {
                        // Samples MemberResultLocations evenly spaced points from start to end
                        // inclusive; with 5 locations, k = 0..4 gives ratios 0, 0.25, 0.5, 0.75
                        // and 1.
                        for(int k = 0; k < this.MemberResultLocations; k++)
                        {
                            // The check sits inside the innermost loop, so testOnly yields true
                            // only if a selected stiffener has a result and there is at least one
                            // location to print.
                            if(testOnly) return true;
                            this.GenerateRow(rc.FullName, result, (double)k / (this.MemberResultLocations - 1));
                            anythingPrinted = true;
                        }
                    }
                }
            }

            return anythingPrinted;
        }

        private void GenerateRow(string rcName, LineStiffenerResult result, double ratio)
        {
            // The row is tied to the stiffener's model object, not the result.
            var row = AddRow(result.ModelObject);

            int at = 0;
            row.AddCell(at++, result.StiffenerName);
            row.AddCell(at++, rcName);
            // Turns the ratio back into a distance; ratio 0.25 on a member of length 12 gives an
            // offset of 3.
            row.AddCell(at++, ratio * result.ModelObject.Length);
            // Reads the GlobalDZ displacement component at the same ratio that was used for the
            // offset.
            row.AddCell(at++, result.ValueAtRatio(MemberDisplacement.GlobalDZ, ratio));
        }
    }

    /// <summary>
    /// Writes the same stiffener, result case and location rows as the displacement table, but with
    /// axial force, shear, moment and torsion at each offset.
    /// </summary>
    class LineStiffenerForcesTable : BaseReportTable
    {
        public const string TitleString = "Line Stiffener Forces";

        public LineStiffenerForcesTable() : base(TitleString, TableGroup.Results, true)
        {
            this.AddTableColumn("Line Stiffener", true, false);
            this.AddTableColumn("Result Case", true, false);
            this.AddTableColumn("Offset", ETUnit.LENGTH_LARGE_UNIT, true, false);
            // Columns whose second flag is false are declared after those with true, and
            // GenerateRow still fills every column in this order.
            this.AddTableColumn("Axial", ETUnit.FORCE_UNIT, true, true);
            this.AddTableColumn("Shear",  ETUnit.FORCE_UNIT, true, true);
            this.AddTableColumn("Local Shear vy", ETUnit.FORCE_UNIT, false, true);
            this.AddTableColumn("Local Shear vz", ETUnit.FORCE_UNIT, false, true);
            this.AddTableColumn("Moment",  ETUnit.MOMENT_UNIT, true, true);
            this.AddTableColumn("Local Moment my", ETUnit.MOMENT_UNIT, false, true);
            this.AddTableColumn("Local Moment mz", ETUnit.MOMENT_UNIT, false, true);
            this.AddTableColumn("Torsion", ETUnit.MOMENT_UNIT, false, true);
            this.ResetTableDefaults();
        }

        public override String Description
        {
            get {return "Displays many rows per line stiffener (at offsets along length), per result case.";}
        }

        public override ReportTable CloneDefault()
        {
            return new LineStiffenerForcesTable();
        }

        public override Type DataType
        {
            get { return typeof(LineStiffenerResult); }
        }

        public override Boolean UsesMemberResultLocations
        {
            get { return true; }
        }

        public override bool IsAvailableForProject(IReadOnlyProject project)
        {
            return project.Results.Any(rc => rc.LineStiffenerResults.Any());
        }

        protected override bool GenerateTable(IProgramTextReport report, bool testOnly)
        {
            bool anythingPrinted = false;
            foreach(ResultCase rc in report.ResultCases)
            {
                foreach(LineStiffenerResult result in rc.LineStiffenerResults)
                {
                    if(report.LineStiffeners.Contains(result.DataObject))
                    {
                        for(int k = 0; k < this.MemberResultLocations; k++)
                        {
                            if(testOnly) return true;
                            // Uses the same ratio k / (MemberResultLocations - 1) as the
                            // displacement table, so both tables report identical offsets.
                            this.GenerateRow(rc.FullName, result, (double)k / (this.MemberResultLocations - 1));
                            anythingPrinted = true;
                        }
                    }
                }
            }

            return anythingPrinted;
        }

        private void GenerateRow(string rcName, LineStiffenerResult result, double ratio)
        {
            var row = AddRow(result.ModelObject);

            int at = 0;
            // Cell order must stay in step with the ten columns from the constructor; inserting a
            // column there without a matching cell here shifts every later value.
            row.AddCell(at++, result.StiffenerName);
            row.AddCell(at++, rcName);
            row.AddCell(at++, result.ModelObject.Length * ratio);
            row.AddCell(at++, result.ValueAtRatio(MemberForce.Fx, ratio));
            // The Shear column takes the result's GlobalShear, while the two columns after it give
            // the local Vy and Vz parts separately.
            row.AddCell(at++, result.GlobalShear(ratio));
            row.AddCell(at++, result.ValueAtRatio(MemberForce.Vy, ratio));
            row.AddCell(at++, result.ValueAtRatio(MemberForce.Vz, ratio));
            // Moment likewise comes from GlobalMoment, followed by local My and Mz.
            row.AddCell(at++, result.GlobalMoment(ratio));
            row.AddCell(at++, result.ValueAtRatio(MemberForce.My, ratio));
            row.AddCell(at++, result.ValueAtRatio(MemberForce.Mz, ratio));
            // The last column, Torsion, is filled from the Mx component.
            row.AddCell(at++, result.ValueAtRatio(MemberForce.Mx, ratio));
        }
    }

    /// <summary>
    /// Lists every result case in the report with its ID and, when it comes from a factored
    /// combination, that combination's design type, seismic kind and effective equation.
    /// </summary>
    public class ResultCaseTable : BaseReportTable
    {
        public const string TitleString = "Result Cases";

        public ResultCaseTable() : base(TitleString, TableGroup.Results, false)
        {
            this.AddTableColumn("Name", true, false);
            this.AddTableColumn("ID", true, false);
            this.AddTableColumn("Design Checks", true, false);
            this.AddTableColumn("Result Type", true, false);
            this.AddTableColumn("Seismic Type", true, false);
            this.AddTableColumn("Effective Equation", false, false);
            this.ResetTableDefaults();
        }

        public override string Description
        {
            get { return "Displays one row per result case."; }
        }

        public override ReportTable CloneDefault()
        {
            return new ResultCaseTable();
        }

        public override Type DataType
        {
            get { return typeof(ResultCase); }
        }

        public override bool IsAvailableForProject(IReadOnlyProject project)
        {
            // Available whenever the project has any result case at all.
            return project.Results.Any();
        }

        protected override bool GenerateTable(IProgramTextReport report, bool testOnly)
        {
            bool anythingPrinted = false;
            foreach(ResultCase rc in report.ResultCases)
            {
                if(testOnly) return true;
                // Rows here are added with null rather than with the result case.
                TableRow row = AddRow(null);
                int at = 0;
                row.AddCell(at++, rc.FullName);
                // The ID comes from the report, not from the result case itself.
                row.AddCell(at++, report.GetResultCaseID(rc));
                row.AddCell(at++, DesignChecks(rc));
                // Every result case is reported as "Static"; nothing in this table reads a result
                // type from the case.
                row.AddCell(at++, "Static");
                row.AddCell(at++, SeismicType(rc));
                row.AddCell(at++, EffectiveEquation(rc));
                anythingPrinted = true;
            }

            return anythingPrinted;
        }

        /// <summary>
        /// A result case with no parent combination, or one whose combination has no seismic load,
        /// shows "N.A."; otherwise IsSeismicOS chooses between "Over-Strength" and "Normal".
        /// </summary>
        private static string SeismicType(ResultCase rc)
        {
            FactoredCombination fc = rc.Parent;
            if(fc != null && fc.ContainsSeismic)
            {
                return !fc.IsSeismicOS ? "Normal" : "Over-Strength";
            }
            else
            {
                return "N.A.";
            }
        }

        /// <summary>
        /// A case with no parent falls back to CombinationType.NoDesign before the name lookup, so
        /// the cell is never built from a null combination type.
        /// </summary>
        private static String DesignChecks(ResultCase rc)
        {
            return IXRARIX.Data.Load.LoadUtilities.
                CombinationTypeName(rc.Parent?.CombinationType ?? IXRARIX.Data.Load.CombinationType.NoDesign);
        }

        private static string EffectiveEquation(ResultCase rc)
        {
            // Falls back to "N.A." when there is no parent or when the parent's EffectiveEquation
            // is null.
            return rc.Parent?.EffectiveEquation ?? "N.A.";
        }
    }
}

namespace IXRARIX.VisualPlate.Data.Reporting.ProjectTables
{
    /// <summary>
    /// Gathers every error and warning that the project's model check reports into one text cell
    /// without a column header.
    /// </summary>
    public class WarningsTable : BaseReportTable
    {
        public const String TitleString = "Warnings/Errors";

        public WarningsTable() : base(TitleString, TableGroup.Project, false)
        {
            this.AddTableColumn("Warnings and Errors", true, false);

            this.ResetTableDefaults();
            this.ShowColumnHeaders = false;
        }

        public override String Description
        {
            get { return "Displays a list of warning information."; }
        }

        public override ReportTable CloneDefault()
        {
            return new WarningsTable();
        }

        public override Type DataType
        {
            get { return typeof(IReadOnlyProject); }
        }

        public override Boolean IsAvailableForProject(IReadOnlyProject project)
        {
            // The model check fills two lists that are thrown away here; only its boolean result
            // decides whether the table is offered.
            return !project.IsModelFreeFromProblems(new List<String>(),new List<String>());
        }

        protected override bool GenerateTable(IProgramTextReport report, bool testOnly)
        {
            bool anythingPrinted = false;
            if(report.Project != null)
            {
                IReadOnlyProject project = report.Project;
                List<String> errors = new List<String>();
                List<String> warnings = new List<String>();
                // The check runs again to fill the lists; its boolean result is ignored and only
                // the list counts are used from here on.
                project.IsModelFreeFromProblems(errors, warnings);

                // In test mode the table counts as printable only when the check produced at least
                // one error or warning.
                if((errors.Count > 0 || warnings.Count > 0) & testOnly)
                {
                    return true;
                }

                // Outside test mode a row is always added once a project exists, so it holds just
                // the heading line when both lists are empty.
                if(testOnly) return false;

                TableRow row = AddRow(null);
                int at = 0;

                // Errors are written before warnings, each on its own line with a prefix, all
                // inside the single cell.
                String outputString = "Check Information:\n";
                foreach(String error in errors) outputString += "Error: " + error + "\n";
                foreach(String warn in warnings) outputString += "Warning: " + warn + "\n";

                row.AddCell(at++, outputString);
                anythingPrinted = true;
            }
            return anythingPrinted;
        }
    }

    /// <summary>
    /// Summarizes project input as one text block: enabled building codes, seismic criteria when
    /// any combination is seismic, and the project notes.
    /// </summary>
    class ProjectSettingsTable : BaseReportTable
    {
        public const String TitleString = "Project Settings";

        public ProjectSettingsTable() : base(TitleString, TableGroup.Project, false)
        {
            this.AddTableColumn(TitleString, true, false);

            this.ResetTableDefaults();
            this.ShowColumnHeaders = false;
        }

        public override String Description
        {
            get { return "Displays a list of input information for the project."; }
        }

        public override ReportTable CloneDefault()
        {
            return new ProjectSettingsTable();
        }

        public override Type DataType
        {
            get { return typeof(IReadOnlyProject); }
        }

        /// <summary>
        /// Always offered, though GenerateTable still prints nothing when the report has no
        /// project.
        /// </summary>
        public override Boolean IsAvailableForProject(IReadOnlyProject project)
        {
            return true;
        }

        protected override bool GenerateTable(IProgramTextReport report, bool testOnly)
        {
            bool anythingPrinted = false;
            if(report.Project != null)
            {
                Criteria c = report.Project.Criteria;
                var lm = report.Project.LoadManager;
                // In test mode a project is enough to count as printable; the text does not have
                // to be built first.
                if(testOnly) return true;

                TableRow row = AddRow(null);
                int at = 0;

                String outputString = "Building Code Load Combinations:\n";
                // Lists only the codes the load manager reports as enabled, each indented on its
                // own line.
                foreach(String code in lm.BuildingCodeNames)
                {
                    if(lm.IsCodeEnabled(code))
                    {
                        outputString += "     " + code + "\n";
                    }
                }

                // The seismic criteria are printed only when at least one factored combination
                // contains seismic load; otherwise a single "No seismic loading" line takes their
                // place.
                if(lm.FactoredCombinations.Any(fc => fc.ContainsSeismic))
                {
                    outputString += "Seismic Data:\n";
                    outputString += "     Occupancy Risk Category: " + c.RiskCategory.ToString() + "\n";
                    outputString += "     Seismic Design Category: " + c.SeismicDesignCategory.ToString() + "\n";
                    outputString += "     Spectral Acceleration SDS: " + c.SDS.ToString() + "\n";
                    // Overstrength and redundancy each print their X, Y and Z values on one line.
                    outputString += "     Overstrength (Omega) X: " + c.OmegaX.ToString() +
                                    ", Y: " + c.OmegaY.ToString() + ", Z: " + c.OmegaZ.ToString() + "\n";
                    outputString += "     Redundancy (Rho) X:" + c.RhoX.ToString() +
                                    ", Y: " + c.RhoY.ToString() + ", Z: " + c.RhoZ.ToString() + "\n";
                }
                else
                {
                    outputString += "No seismic loading\n";
                }

                // Notes are appended as they are, with no newline added after them, and only when
                // they are non-empty.
                if(!String.IsNullOrEmpty(c.ProjectNotes))
                {
                    outputString += "Project Notes:\n";
                    outputString += c.ProjectNotes;
                }

                row.AddCell(at++, outputString);
                anythingPrinted = true;
            }

            return anythingPrinted;
        }
    }

    /// <summary>
    /// Writes one row per service load case in the report with its source, self weight use, load
    /// count, pattern and whether it takes part in building codes and analysis.
    /// </summary>
    public class ServiceCaseTable : BaseReportTable
    {
        public const String TitleString = "Service Load Cases";

        public ServiceCaseTable() : base(TitleString, TableGroup.Project, true)
        {
            this.AddTableColumn("Name", true, false);
            this.AddTableColumn("Source", true, false);
            this.AddTableColumn("Uses Self Weight", true, false);
            this.AddTableColumn("Load Count", true, true);
            this.AddTableColumn("Pattern", false, true);
            this.AddTableColumn("In Codes", true, false);
            this.AddTableColumn("Analyze", true, false);

            this.ResetTableDefaults();
        }

        public override String Description
        {
            get { return "Displays one row per service load case, with input information."; }
        }

        public override ReportTable CloneDefault()
        {
            return new ServiceCaseTable();
        }

        public override Type DataType
        {
            get { return typeof(ServiceCase); }
        }

        public override bool IsAvailableForProject(IReadOnlyProject project)
        {
            return project.ServiceCases.Any();
        }

        protected override bool GenerateTable(IProgramTextReport report, bool testOnly)
        {
            bool anythingPrinted = false;
            foreach(ServiceCase sc in report.ServiceCases)
            {
                if(testOnly) return true;
                // Each row is tied to its service case.
                TableRow row = AddRow(sc);
                int at = 0;

                row.AddCell(at++, sc.Name);
                // The enum name is split at its capitals for display, so a value such as DeadLoad
                // would read "Dead Load".
                row.AddCell(at++, sc.LoadSource.ToString().SplitCamelCase());
                // Any self weight type other than None shows "Yes".
                row.AddCell(at++, sc.SelfWeightType == SelfWeightType.None ? "No" : "Yes");
                row.AddCell(at++, sc.LoadCount);
                row.AddCell(at++, sc.LoadPattern);
                row.AddCell(at++, sc.IncludeInBuildingCodes ? "Yes" : "No");
                row.AddCell(at++, sc.IncludeInAnalysis ? "Yes" : "No");
                anythingPrinted = true;
            }

            return anythingPrinted;
        }
    }

    /// <summary>
    /// Writes one row per factored combination with its code, effective equation, design type, the
    /// cases with their factors, and its analysis and seismic flags.
    /// </summary>
    class FactoredCombinationTable : BaseReportTable
    {
        public const String TitleString = "Factored Load Combinations";

        public FactoredCombinationTable() : base(TitleString, TableGroup.Project, false)
        {
            this.AddTableColumn("Name", true, false);
            this.AddTableColumn("Code", true, false);
            this.AddTableColumn("Effective Equation", true, false);
            this.AddTableColumn("Design", true, false);
            this.AddTableColumn("Cases and Factors", false, false);
            this.AddTableColumn("Analyze", false, false);
            this.AddTableColumn("Seismic", false, false);

            this.ResetTableDefaults();
        }

        public override String Description
        {
            get { return "Displays one row per factored load combination with input information."; }
        }

        public override ReportTable CloneDefault()
        {
            return new FactoredCombinationTable();
        }

        public override Type DataType
        {
            get { return typeof(FactoredCombination); }
        }

        public override bool IsAvailableForProject(IReadOnlyProject project)
        {
            return project.LoadManager.FactoredCombinations.Any();
        }

        protected override bool GenerateTable(IProgramTextReport report, bool testOnly)
        {
            bool anythingPrinted = false;
            foreach(FactoredCombination fc in report.FactoredCombinations)
            {
                if(testOnly) return true;
                TableRow row = AddRow(fc);
                int at = 0;

                row.AddCell(at++, fc.Name);
                row.AddCell(at++, fc.IsAutoGenerated ? fc.CodeName : "Custom");
                row.AddCell(at++, fc.EffectiveEquation);
                row.AddCell(at++, fc.CombinationType.ToString().SplitCamelCase());
                row.AddCell(at++, DisplayCasesAndFactors(fc));
                row.AddCell(at++, fc.IncludeInAnalysis ? "Yes" : "No");
                // The Seismic column reports ContainsSeismic, so any combination with seismic
                // load shows "Yes", whether or not it is over-strength.
                row.AddCell(at++, fc.ContainsSeismic ? "Yes" : "No");
                anythingPrinted = true;
            }

            return anythingPrinted;
        }

        /// <summary>
        /// Builds "factor name" pairs for every case key, drops any whose factor IsZero, and joins
        /// the rest with commas; factors 1.2 Dead, 0 Live and 1.6 Snow give "1.2 Dead, 1.6 Snow".
        /// </summary>
        private static string DisplayCasesAndFactors(FactoredCombination fc)
        {
            return fc.CasesAndFactors.Keys.Select(sc =>
                                                  {
                                                      // The factor is read through fc.Factor rather than
                                                      // from the dictionary value.
                                                      double f = fc.Factor(sc);
                                                      // Zero factors become empty strings here, and the
                                                      // Where below removes them before joining.
                                                      return f.IsZero() ? string.Empty : $"{f} {sc.Name}";
                                                  })
                                     .Where(st => !String.IsNullOrEmpty(st)).
                    Map(items => String.Join(", ", items));
        }
    }
}
