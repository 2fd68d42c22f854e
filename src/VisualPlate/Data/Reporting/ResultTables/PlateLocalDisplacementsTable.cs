/*
 * Builds the plate displacement report table with one row per selected plate per selected result
 * case. GenerateTable keeps only the plate results whose plate is in the report. It asks each kept
 * result for the range of its local Z displacement. GenerateRows then writes that range's minimum
 * and maximum after the plate and case names.
 */
using System;
using System.Linq;

using IXRARIX.Core.Engineering;
using IXRARIX.Core.Engineering.Plate;
using IXRARIX.Core.Engineering.Results;
using IXRARIX.Core.Interfaces;
using IXRARIX.Core.Units;
using IXRARIX.Data.Report;
using IXRARIX.VisualPlate.Data.Results;
using IXRARIX.VisualPlate.Data.Structure;

namespace IXRARIX.VisualPlate.Data.Reporting.ResultTables
{
	internal class PlateLocalDisplacementsTable : BaseReportTable
	{
		public const string TitleString = "Plate Displacements";
		public PlateLocalDisplacementsTable() : base(TitleString, TableGroup.Results, true)
		{
			AddTableColumn("Plate", true, false);
			AddTableColumn("Result Case", true, false);
			// Both values come from one ResultRange per plate result, so they describe the whole
			// plate rather than any single location.
			AddTableColumn($"dz Min", ETUnit.LENGTH_SMALL_UNIT, true, true);
			AddTableColumn($"dz Max", ETUnit.LENGTH_SMALL_UNIT, true, true);
			ResetTableDefaults();
		}

		public override string Description => "Displays one row per plate, per result case showing the min and max local plate dz displacement.";
		public override ReportTable CloneDefault() => new PlateLocalDisplacementsTable();

		public override Type DataType => typeof(Plate);
		public override bool IsAvailableForProject(IReadOnlyProject project) => project.Results.Any(rc => rc.PlateResults.Any());

		protected override bool GenerateTable(IProgramTextReport report, bool testOnly)
		{
			var hasRows = false;

			var plates = report.Plates;
			foreach (var rc in report.ResultCases)
				foreach (var result in rc.PlateResults)
				{
					var plate = result.ModelObject;
					if (plates.Contains(plate))
					{
						// With testOnly the method returns true at the first matching result
						// without adding a row.
						if (testOnly)
							return true;

						hasRows = true;
						// The range is computed here, so GenerateRows only formats values it is
						// given.
						GenerateRows(plate, rc.FullName, result.GetRange(PlateDisplacement.LocalZ));
					}
				}

			return hasRows;
		}

		/// <summary>
		/// Adds one row from the precomputed range, with cells in column order.
		/// </summary>
		private void GenerateRows(Plate plate, string rcname, ResultRange range)
		{
			var row = AddRow(plate);
			int col = 0;
			row.AddCell(col++, plate.Name);
			row.AddCell(col++, rcname);
			row.AddCell(col++, range.Min);
			row.AddCell(col++, range.Max);
		}
	}
}
