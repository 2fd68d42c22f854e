/*
 * Lists plate vertices in a model-group report table with Name, X and Y columns, with X and Y
 * declared in large length units. GenerateTable adds one row per item of report.Vertices, and
 * IsAvailableForProject hides the table when the project has no vertices.
 */
using System.Linq;
using IXRARIX.Core.Units;
using IXRARIX.Data.Report;
using IXRARIX.VisualPlate.Data.Structure;

namespace IXRARIX.VisualPlate.Data.Reporting.ModelTables
{
  class VertexTable : BaseReportTable
  {
    public const string TitleString = "Vertices";
    public VertexTable()
      : base(TitleString, TableGroup.Model, true)
    {
      AddTableColumn("Name", true);
      AddTableColumn("X", ETUnit.LENGTH_LARGE_UNIT, true);
      AddTableColumn("Y", ETUnit.LENGTH_LARGE_UNIT, true);
      ResetTableDefaults();
    }

    public override string Description
    {
      get { return "Displays one vertex per row, with input information."; }
    }

    #region Copy and Clone Functions

    public override ReportTable CloneDefault()
    {
      return new VertexTable();
    }

    #endregion

    #region Data

    public override System.Type DataType
    {
      get { return typeof (Vertex); }
    }

    public override bool IsAvailableForProject(IReadOnlyProject project)
    {
      return project.Vertices.Any();
    }
    #endregion

    #region Report Functions

    /// <summary>
    /// With testOnly set, the first vertex returns true before any row is added. No vertices means
    /// false in both modes.
    /// </summary>
    protected override bool GenerateTable(IProgramTextReport report, bool testOnly)
    {
      bool generatedLines = false;
      foreach (var v in report.Vertices)
      {
        if (testOnly)
        {
          return true;
        }
        
        var r = AddRow(v);
        int c = 0;
        r.AddCell(c++, v.Name);
        // X and Y are added in the same order as the columns declared in the constructor, so the
        // running index keeps them under the right headers.
        r.AddCell(c++, v.X);
        r.AddCell(c++, v.Y);
        generatedLines = true;
      }
      return generatedLines;
    }

    #endregion

  }
} 
