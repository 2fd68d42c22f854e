/*
 * Builds the plate stress report table with the same case and plate filtering as the forces table.
 * For each matching plate result, GenerateRow adds one row per result location. Each row holds the
 * bottom-plane global stresses and von Mises, the top-plane global stresses, and the bearing
 * pressure. NeedsPlaneFilter returns true, while each row reads the bottom and top planes
 * explicitly by PlatePlane.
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
	internal class PlateGlobalStressTable : BaseReportTable
	{
		public PlateGlobalStressTable() : base("Plate Stresses", TableGroup.Results, true)
		{
			AddTableColumn("Plate", true, false);
			AddTableColumn("Result Case", true, false);
			AddTableColumn("Location", true, false);
			// Cell order in GenerateRow follows these columns: three bottom-plane values, two
			// top-plane values, then bearing pressure.
			AddTableColumn("Sigma X Bottom", ETUnit.STRESS_UNIT, true, true);
			AddTableColumn("Sigma Y Bottom", ETUnit.STRESS_UNIT, true, true);
			AddTableColumn("Von Mises", ETUnit.STRESS_UNIT, true, true);
			AddTableColumn("Sigma X Top", ETUnit.STRESS_UNIT, false, true);
			AddTableColumn("Sigma Y Top", ETUnit.STRESS_UNIT, false, true);
			AddTableColumn("Bearing Pressure", ETUnit.PRESSURE_UNIT, true, true);
			ResetTableDefaults();
		}

		public override string Description => "Displays many rows per plate: at each result case showing the global stresses at plate corners and centroid, for the bottom plane.";
		public override ReportTable CloneDefault() => new PlateGlobalStressTable();

		public override Type DataType => typeof(Plate);

		public override bool IsAvailableForProject(IReadOnlyProject project) => project.Results.Any(rc => rc.PlateResults.Any());

		public override bool NeedsPlaneFilter => true;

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
						// With testOnly the first matching result returns true before any row is
						// built.
						if (testOnly)
							return true;

						hasRows = true;
						GenerateRow(plate, rc.FullName, result);
					}
				}

			// False when no selected plate has results in the selected cases.
			return hasRows;
		}

		private void GenerateRow(Plate plate, string rcname, PlateResult result)
		{
			foreach (var location in plate.ResultLocations())
			{
				var row = AddRow(plate);
				int col = 0;
				row.AddCell(col++, plate.Name);
				row.AddCell(col++, rcname);
				// Unlike the forces table, the location shows the literal text Centroid or the
				// corner node's name, not coordinates.
				row.AddCell(col++, location == PlanarLocation.Centroid ? "Centroid" : plate.ReferencedNode(location.NodeIndex()).Name);
				row.AddCell(col++, result[location][PlateGlobalStress.SigmaX, PlatePlane.BottomPlane]);
				row.AddCell(col++, result[location][PlateGlobalStress.SigmaY, PlatePlane.BottomPlane]);
				// Von Mises comes from the principal stress set, read for the bottom plane only.
				row.AddCell(col++, result[location][PlatePrincipalStress.VonMises, PlatePlane.BottomPlane]);
				row.AddCell(col++, result[location][PlateGlobalStress.SigmaX, PlatePlane.TopPlane]);
				row.AddCell(col++, result[location][PlateGlobalStress.SigmaY, PlatePlane.TopPlane]);
				// A plate without bearing pressure gets 0.0 here, and BearingPressure is not
				// called for it.
				row.AddCell(col++, plate.HasBearingPressure ? result.BearingPressure(location) : 0.0);
			}
		}
	}
}
