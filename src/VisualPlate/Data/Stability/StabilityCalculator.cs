/*
 * Checks whether a model and its loads are ready for analysis and builds a StabilitySummary of
 * status messages. Run creates a calculator from the input and calls DoWork between a progress
 * start and reset. DoWork runs three stages in order: the outside boundary, then model errors and
 * warnings, then loads. A failing stage returns at once with a FAILED message and an error tag, so
 * later stages never run. On success, the last message carries the report tables for the load
 * kinds present.
 */
using System;

using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;

using IXRARIX.Data.Report;
using IXRARIX.Core.Utility;

using IXRARIX.VisualPlate.Data.Loads;
using IXRARIX.VisualPlate.Data.Reporting;
using IXRARIX.VisualPlate.Data.Reporting.ProjectTables;
using IXRARIX.VisualPlate.Data.Reporting.LoadTables;
using IXRARIX.VisualPlate.Data.Structure;
using IXRARIX.VisualPlate.Data.Structure.Model;


namespace IXRARIX.VisualPlate.Data.Stability
{
    // This class is declared to correspond to the definition of "stability" in Visual Plate. Primarily, it describes
    // the ability to make a "model". This model may have supports, areas, loads, etc.

    public class StabilityCalculator
    {
        public static StabilitySummary Run(StabilityInput input, EventTaskProgress progress, Action checkCancel)
        {
            progress.StartNew("Stabilty");
            var calculator = new StabilityCalculator(input.Model, input.Loads, input.Criteria);
            var result = calculator.DoWork();
            progress.Reset();
            return result;
        }

        // Dependencies
        private readonly IReadonlyModel mModel;
        private readonly IReadonlyLoadManager mLoadManager;
        private readonly Criteria mCriteria;

        /// <summary>
        /// Private, so instances come only through Run; each dependency is asserted non-null
        /// through Debugging.AssertObject before it is stored.
        /// </summary>
        private StabilityCalculator(IReadonlyModel model, IReadonlyLoadManager loads, Criteria criteria)
        {
            Debugging.AssertObject(model, "model sent to StabilityCalculator");
            Debugging.AssertObject(loads, "loads sent to StabilityCalculator");
            Debugging.AssertObject(criteria, "criteria sent to StabilityCalculator");

            mModel = model;
            mLoadManager = loads;
            mCriteria = criteria;
        }

        private StabilitySummary DoWork()
        {
            //
            // Geometry Check
            //
            var bf = mModel.Boundary;
            // The null-conditional means a null Boundary or a null OutsideBoundary both fail here;
            // fewer than three outside points also fails, since two points cannot enclose an area.
            if (bf?.OutsideBoundary == null || !mModel.Boundary.HasABoundary || bf.OutsideBoundary.Count() < 3)
                return StabilitySummary.Empty.WithItem(new StabilityMessage(
                    "No Boundary", "The project does not have a well defined outside boundary.", CurrentStatus.FAILED))
                    .WithError("No Boundary");

            var result = StabilitySummary.Empty.WithItem(new StabilityMessage("Boundary Exists", "The project has a well defined boundary.", CurrentStatus.COMPLETED));

            //
            // Model Check
            //
            List<string> errors = new List<string>();
            List<string> warnings = new List<string>();
            // The check fills the errors and warnings lists; on failure only errors are reported,
            // and warnings are shown only when the model passes.
            if (!Project.IsModelFreeFromProblems(mModel, mLoadManager, mCriteria, errors, warnings))
            {
                return result.WithItem(new StabilityMessage("Model Errors", BuildFlyOver(errors), CurrentStatus.FAILED, ProblemTables))
                    .WithError("Model Errors");
            }
            else
            {
                result = warnings.Count > 0 ?
                    result.WithItem(new StabilityMessage("Model Warnings", BuildFlyOver(warnings), CurrentStatus.WARNING, ProblemTables)) :
                    result.WithItem(new StabilityMessage("Model OK", "No model errors", CurrentStatus.COMPLETED));
            }

            //
            // Load Check
            //
            var hasSpecLoads = mLoadManager.AllLoads.Any();

            // Model features that require loads
            var requireLoads = hasSpecLoads || mModel.Areas.Any(a => a.Mesh.IncludeSelfWeight) ||
                ImmutableList<Member>.Empty.AddRange(mModel.LineSupports)
                    .AddRange(mModel.LineStiffeners).Any(m => m.NeedSelfWeight);

            // If we could require loads and we don't have any - there is a problem
            if (!requireLoads)
                return result.WithItem(new StabilityMessage(
                    "Load Status", 
                    "No loads exist. You need to apply loads through self weight, columns, or area loads.",
                    CurrentStatus.FAILED))
                .WithError("No Loads");

            // Add the load case tables
            var tables = new List<IReportTable>();
            // Service case and factored combination tables are always attached; each load-type
            // table below is added only when a load of that type exists.
            AddTable(tables, t => t is ServiceCaseTable);
            AddTable(tables, t => t is FactoredCombinationTable);

            if (mLoadManager.AllLoads.Any(l => l is PointLoad))
            {
                AddTable(tables, tab => tab is PointLoadTable);
            }

            if (mLoadManager.AllLoads.Any(l => l is MemberLoad))
            {
                AddTable(tables, tab => tab is LineLoadTable);
            }

            // Area loads split on pressure type: uniform ones use the uniform table and any other
            // type uses the linear table, so a project with both kinds gets both tables.
            if (mLoadManager.AllLoads.Any(l => l is AreaLoad al && 
                al.PressureLoadType == AreaLoad.PressureType.Uniform))
            {
                AddTable(tables, tab => tab is UniformAreaLoadTable);
            }

            if (mLoadManager.AllLoads.Any(l => l is AreaLoad al && 
                al.PressureLoadType != AreaLoad.PressureType.Uniform))
            {
                AddTable(tables, tab => tab is LinearAreaLoadTable);
            }

            // Only non-empty service cases are counted, so three filled cases plus one empty one
            // gives a title of "Load Status (3 cases)".
            var caseCount = mLoadManager.ServiceCases.Count(sc => !sc.IsEmpty);
            return result.WithItem(new StabilityMessage($"Load Status ({caseCount} cases)", 
                "Loads exist.\nClick for load case tables.", CurrentStatus.COMPLETED, tables));
        }

        private static void AddTable(List<IReportTable> tableList, Func<IReportTable, bool> predicate)
        {
            // FirstOrDefault adds null to the list when no factory table matches the predicate.
            tableList.Add(TableFactory.Instance.Tables.FirstOrDefault(predicate));
        }

        /// <summary>
        /// As an expression-bodied property, the filter over the factory's tables is rebuilt on
        /// each access.
        /// </summary>
        private static IEnumerable<IReportTable> ProblemTables =>
            TableFactory.Instance.Tables.Where(tab => tab is WarningsTable);


        //
        // Helpers
        //
        private static string BuildFlyOver(List<string> messages)
        {
            // Messages are joined with newlines; once the fourth is added, "..." is appended and
            // the loop stops, so six messages give "m1\nm2\nm3\nm4\n...".
            int count = 0;
            string rstring = "";
            foreach (string message in messages)
            {
                count++;
                rstring += message;
                if (message != messages.Last())
                    rstring += "\n";
                if (count > 3)
                {
                    rstring += "...";
                    break;
                }
            }
            return rstring;
        }
    }
}
