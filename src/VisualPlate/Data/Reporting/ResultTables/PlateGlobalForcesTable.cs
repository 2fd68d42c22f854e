/*
 * Builds the plate forces report table. For each result case the report selects, it looks at each
 * plate result whose plate is among the report's plates and adds one row per result location on
 * that plate, holding linear moments and shears. GenerateTable walks the cases and filters the
 * plates. It then hands each match to GenerateRows, which reads the force components at each
 * location in the same order as the columns declared in the constructor.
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
	internal class PlateGlobalForcesTable : BaseReportTable
	{
		public const string TitleString = "Plate Forces";
		public PlateGlobalForcesTable() : base(TitleString, TableGroup.Results, true)
		{
			AddTableColumn("Plate", true, false);
			AddTableColumn("Result Case", true, false);
			AddTableColumn("Location", true, false);
			// Cells in GenerateRows are placed by a running column index, so the order of these
			// columns must match the order of the cells written there.
			AddTableColumn("MX", ETUnit.LINEAR_MOMENT_UNIT, true, true);
			AddTableColumn("MY", ETUnit.LINEAR_MOMENT_UNIT, true, true);
			AddTableColumn("MXY", ETUnit.LINEAR_MOMENT_UNIT, false, true);
			AddTableColumn("VX", ETUnit.LINEAR_FORCE_UNIT, true, true);
			AddTableColumn("VY", ETUnit.LINEAR_FORCE_UNIT, true, true);
			ResetTableDefaults();
		}

		public override string Description => "Displays multiple rows per plate per result case showing the global forces at plate corners and centroid.";
		public override ReportTable CloneDefault() => new PlateGlobalForcesTable();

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
						// With testOnly the method returns true at the first matching result,
						// before any row is added, so callers can learn whether the table would
						// have content without building it.
						if (testOnly)
							return true;

						hasRows = true;
						GenerateRows(plate, rc.FullName, result);
					}
				}

			// Stays false when no selected plate has a result in any selected case, for example
			// when the plate selection is empty.
			return hasRows;
		}

		private void GenerateRows(Plate plate, string rcname, PlateResult result)
		{
			foreach (var location in plate.ResultLocations())
			{
				var row = AddRow(plate);
				int col = 0;

				row.AddCell(col++, plate.Name);
				row.AddCell(col++, rcname);
				// A corner location maps to a node through NodeIndex, and the row shows that
				// node's printed form. The centroid instead shows the plate's printed centroid.
				row.AddCell(col++, location == PlanarLocation.Centroid ? plate.Centroid.Print() : plate.ReferencedNode(location.NodeIndex()).Print());
				row.AddCell(col++, result[location][PlateGlobalForce.MomentX]);
				row.AddCell(col++, result[location][PlateGlobalForce.MomentY]);
				row.AddCell(col++, result[location][PlateGlobalForce.MomentXY]);
				row.AddCell(col++, result[location][PlateGlobalForce.ShearX]);
				row.AddCell(col++, result[location][PlateGlobalForce.ShearY]);
			}
		}
	}
}
