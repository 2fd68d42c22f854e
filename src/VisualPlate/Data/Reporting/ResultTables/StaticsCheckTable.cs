/*
 * Builds the statics check table, comparing applied loads with support reactions for each result
 * case that has a statics check. It iterates all of the project's results rather than the report's
 * chosen cases. Its rows are tied to no model object. Each row gives the case name and a status
 * from Status, then the applied, reaction, balance and percent error values for DZ, RX and RY.
 * Status and GetMaxError are static and need no table instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using IXRARIX.Core.Engineering;
using IXRARIX.Core.Interfaces;
using IXRARIX.Core.Units;
using IXRARIX.Core.Utility;
using IXRARIX.Data.Report;
using IXRARIX.FEA.Results;
using IXRARIX.VisualPlate.Data.Results;

namespace IXRARIX.VisualPlate.Data.Reporting.ResultTables
{
	public class StaticsCheckTable : BaseReportTable
	{
		public const string TitleString = "Statics Check Information";
		/// <summary>
		/// Percent threshold used by Status: a largest error below 5.0 reads OK, and exactly 5.0 or
		/// more reports an error.
		/// </summary>
		public const double ERRORLIMIT = 5.0;
		/// <summary>
		/// Set once in the static constructor. This single order drives both the row cells and the
		/// max-error search.
		/// </summary>
		private static readonly IEnumerable<GlobalDOF> mDOFsToCheck;

		public StaticsCheckTable() : base(TitleString, TableGroup.Results, false)
		{
			AddTableColumn("Result Case Name", true, false);
			AddTableColumn("Status", true, false);
			AddTableColumn("Applied FZ", ETUnit.FORCE_UNIT, true, false);
			AddTableColumn("Reaction FZ", ETUnit.FORCE_UNIT, true, false);
			AddTableColumn("Balance FZ", ETUnit.FORCE_UNIT, false, false);
			AddTableColumn("%Error FZ", ETUnit.UNITLESS_UNIT, true, false);
			AddTableColumn("Applied MX", ETUnit.MOMENT_UNIT, true, false);
			AddTableColumn("Reaction MX", ETUnit.MOMENT_UNIT, true, false);
			AddTableColumn("Balance MX", ETUnit.MOMENT_UNIT, true, false);
			AddTableColumn("%Error MX", ETUnit.UNITLESS_UNIT, false, false);
			AddTableColumn("Applied MY", ETUnit.MOMENT_UNIT, true, false);
			AddTableColumn("Reaction MY", ETUnit.MOMENT_UNIT, true, false);
			AddTableColumn("Balance MY", ETUnit.MOMENT_UNIT, true, false);
			AddTableColumn("%Error MY", ETUnit.UNITLESS_UNIT, false, false);
			ResetTableDefaults();
		}

		public override string Description => "Displays information about the applied forces and moments versus the support reactions.";
		public override ReportTable CloneDefault() => new StaticsCheckTable();

		public override Type DataType => typeof(IReadOnlyProject);
		/// <summary>
		/// Available whenever a results collection exists, even if no case carries a statics check.
		/// In that case GenerateTable adds no rows.
		/// </summary>
		public override bool IsAvailableForProject(IReadOnlyProject project) => project.Results != null;

		protected override bool GenerateTable(IProgramTextReport report, bool testOnly)
		{
			var hasRows = false;
			if (report.Project.Results != null)
			{
				foreach (var rc in report.Project.Results)
				{
					var statics = rc.StaticsCheck;
					// Cases without a statics check are skipped and produce no row.
					if (statics != null)
					{
						if (testOnly)
							return true;

						// Passing null links the row to no model object, since each row describes
						// a whole result case.
						var row = AddRow(null);
						int col = 0;
						row.AddCell(col++, rc.FullName);
						row.AddCell(col++, Status(statics));
						// Writes four cells per DOF in the order DZ, RX, RY, matching the FZ, MX
						// and MY column groups declared above.
						foreach (var dof in mDOFsToCheck)
						{
							row.AddCell(col++, statics.Applied(dof));
							row.AddCell(col++, statics.Reaction(dof));
							row.AddCell(col++, statics.Balance(dof));
							row.AddCell(col++, statics.PercentError(dof));
						}
						hasRows = true;
					}
				}
			}
			return hasRows;
		}

		public static String Status(StaticsCheck sc)
		{
			var pair = GetMaxError(sc);
			// Example: errors of DZ 1.2, RX 6.0 and RY 3.4 give a maximum of 6.0 at RX. Since 6.0
			// is not below 5.0, the result is an error text with the formatted percentage and RX
			// in parentheses.
			if (pair.Item1 < ERRORLIMIT)
				return "OK";
			else
				return $"Error: {Unit.show(ETUnit.UNITLESS_UNIT, pair.Item1, unitFormat: ETUnitFormat.NICE_UNIT, showUnit: ETShowUnit.NO_UNIT)}% ({pair.Item2})";
		}

		public static Tuple<double, GlobalDOF> GetMaxError(StaticsCheck sc)
		{
			// Pairs each checked DOF with its percent error and keeps the pair with the largest
			// error, so callers get both the value and the DOF it came from.
			return mDOFsToCheck.Select(dof => Tuple.Create(sc.PercentError(dof), dof)).MaxBy(pair => pair.Item1);
		}

		static StaticsCheckTable()
		{
			// Fixes the checked DOFs and their order: DZ, RX, RY.
			mDOFsToCheck = new[] { GlobalDOF.DZ, GlobalDOF.RX, GlobalDOF.RY }.Enumerate();
		}
	}
}
