/*
 * Builds the model-group report table of plate areas. The constructor declares eight columns in a
 * fixed order. GenerateTable then walks report.Areas and fills one row per area, writing cells by
 * a running index that must follow that column order. IsAvailableForProject offers the table only
 * when the project has any areas, and CloneDefault returns a fresh instance with the same column
 * set.
 */
using System.Linq;
using IXRARIX.Core.Interfaces;
using IXRARIX.Core.Units;
using IXRARIX.Data.Report;
using IXRARIX.VisualPlate.Data.Structure;

namespace IXRARIX.VisualPlate.Data.Reporting.ModelTables
{
  class AreaTable : BaseReportTable
  {
    public const string TitleString = "Boundaries";
    public AreaTable() : base(TitleString, TableGroup.Model, true)
    {
      AddTableColumn("Name", true);
      AddTableColumn("Gross Area", ETUnit.AREA_LARGE_UNIT, true);
      AddTableColumn("Centroid");
      AddTableColumn("Vertices");
      AddTableColumn("Hole?", true);
      AddTableColumn("Thickness", ETUnit.LENGTH_SMALL_UNIT, true);
      AddTableColumn("Self Weight", true);
      AddTableColumn("Material", true);      
      ResetTableDefaults();
    }
    public override string Description
    {
      get { return "Displays one plate boundary, with input information."; }
    }

    #region Copy and Clone Functions

    public override ReportTable CloneDefault()
    {
      return new AreaTable();
    }
    #endregion

    #region Data

    public override System.Type DataType
    {
      get { return typeof (Area); }
    }

    public override bool IsAvailableForProject(IReadOnlyProject project)
    {
      return project.Areas.Any();
    }
    #endregion

    #region Report Functions

    /// <summary>
    /// With testOnly set, it returns true at the first area without adding a row, so it only
    /// answers whether rows would exist. An empty area list returns false in both modes.
    /// </summary>
    protected override bool GenerateTable(IProgramTextReport report, bool testOnly)
    {
      bool generatedLines = false;
      foreach (var a in report.Areas)
      {
        if (testOnly)
        {
          return true;
        }
        
        var r = AddRow(a);
        int c = 0;
        r.AddCell(c++, a.Name);
        r.AddCell(c++, a.NetArea);
        r.AddCell(c++, a.Centroid.PrintXY());
        r.AddCell(c++, a.Vertices.Count().ToString());
        r.AddCell(c++, a.IsHole ? "Yes" : "No");

        // For hole areas, the last three cells get NaN and N.A. placeholders instead of mesh data.
        // This keeps every row at eight cells, aligned with the headers.
        if (a.IsHole)
        {
          r.AddCell(c++, double.NaN);
          r.AddCell(c++, "N.A.");
          r.AddCell(c++, "N.A.");             
        }
        else
        {
          r.AddCell(c++, a.Mesh.Thickness);
          r.AddCell(c++, a.Mesh.IncludeSelfWeight ? "Yes" : "No");                      
          // The material name comes from the report, not from the area, so every non-hole row
          // shows the same value.
          r.AddCell(c++, report.Material.ShortName);
        }
                
        generatedLines = true;
      }
      return generatedLines;
    }

    #endregion

  }
}
