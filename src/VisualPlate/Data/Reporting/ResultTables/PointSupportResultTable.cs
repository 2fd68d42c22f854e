/*
 * Builds the point support results table, with one row per point support result in each result
 * case the report selects. Results are matched to the report's point supports by name rather than
 * by object. Each match becomes a row holding the vertical reaction force, the two reaction
 * moments, and the displacements along DZ, RX and RY.
 */
using System;
using System.Linq;

using IXRARIX.Core.Engineering;
using IXRARIX.Data.Report;
using IXRARIX.VisualPlate.Data.Results;
using IXRARIX.VisualPlate.Data.Structure;

namespace IXRARIX.VisualPlate.Data.Reporting.ResultTables
{
	internal class PointSupportResultTable : BaseReportTable
	{
		public const string TitleString = "Point Support Results";
		public PointSupportResultTable() : base(TitleString, TableGroup.Results, true)
		{
			AddTableColumn("Point Support", true, false);
			AddTableColumn("Result Case", true, false);
			AddTableColumn("Force Z", IXRARIX.Core.Units.ETUnit.FORCE_UNIT, true, true);
			AddTableColumn("Moment X", IXRARIX.Core.Units.ETUnit.MOMENT_UNIT, true, true);
			AddTableColumn("Moment Y", IXRARIX.Core.Units.ETUnit.MOMENT_UNIT, true, true);
			AddTableColumn("DZ", IXRARIX.Core.Units.ETUnit.LENGTH_SMALL_UNIT, true, true);
			AddTableColumn("RX", IXRARIX.Core.Units.ETUnit.ANGLE_UNIT, false, true);
			AddTableColumn("RY", IXRARIX.Core.Units.ETUnit.ANGLE_UNIT, false, true);
			ResetTableDefaults();
		}

		public override string Description => "Displays one row per point support per result case.";
		public override ReportTable CloneDefault() => new PointSupportResultTable();

		public override Type DataType => typeof(PointSupport);
		public override bool IsAvailableForProject(IReadOnlyProject project) => project.Results.Any(rc => rc.PointSupportResults.Any());

		protected override bool GenerateTable(IProgramTextReport report, bool testOnly)
		{
			var hasRows = false;
			foreach (var rc in report.ResultCases)
				foreach (var result in rc.PointSupportResults)
					if (report.PointSupports.FirstOrDefault(x => x.Name == result.PointSupportName) != null)
					{
						// With testOnly the first match returns true before any row is written.
						if (testOnly)
							return true;

						GenerateRow(rc.FullName, result);

						hasRows = true;
					}
			return hasRows;
		}

		private void GenerateRow(string rcName, PointSupportResult result)
		{
			// The row is linked to the result's model object, while the name cell uses the name
			// stored on the result.
			var row = AddRow(result.ModelObject);
			int col = 0;
			row.AddCell(col++, result.PointSupportName);
			row.AddCell(col++, rcName);
			row.AddCell(col++, result.ForceZ);
			row.AddCell(col++, result.MomentX);
			row.AddCell(col++, result.MomentY);
			// Displacement is read per global degree of freedom, in the order of the DZ, RX and RY
			// columns.
			row.AddCell(col++, result.Displacement(GlobalDOF.DZ));
			row.AddCell(col++, result.Displacement(GlobalDOF.RX));
			row.AddCell(col++, result.Displacement(GlobalDOF.RY));
		}
	}
}
