/*
 * Lists point supports in a model-group report table with six columns. GenerateTable writes one
 * row per item of report.PointSupports: the name, the location text, one cell each for the
 * vertical and two rotational restraints, and then the mesh refinement. Each restraint cell shows
 * Free, Fixed, or its stiffness K formatted with units.
 */
using System.Linq;
using IXRARIX.Core.Interfaces;
using IXRARIX.Core.Units;
using IXRARIX.Data.Report;
using IXRARIX.VisualPlate.Data.Structure;

namespace IXRARIX.VisualPlate.Data.Reporting.ModelTables
{
  class PointSupportTable : BaseReportTable
  {
    public const string TitleString = "Point Supports";
    public PointSupportTable() : base(TitleString, TableGroup.Model, true)
    {
      AddTableColumn("Name", true);
      AddTableColumn("Location", true);
      AddTableColumn("Support-FZ", true);
      AddTableColumn("Support-MX", true);
      AddTableColumn("Support-MY", true);
      AddTableColumn("Mesh Refinement", true);
      ResetTableDefaults();
    }

    public override string Description
    {
      get { return "Displays one row per point support, with input information."; }
    }

    #region Copy and Clone Functions

    public override ReportTable CloneDefault()
    {
      return new PointSupportTable();
    }

    #endregion

    #region Data

    public override System.Type DataType
    {
      get { return typeof (PointSupport); }
    }

    public override bool IsAvailableForProject(IReadOnlyProject project)
    {
      return project.PointSupports.Any();
    }
    #endregion

    #region Report Functions

    /// <summary>
    /// testOnly returns true at the first support without adding a row. An empty list returns
    /// false.
    /// </summary>
    protected override bool GenerateTable(IProgramTextReport report, bool testOnly)
    {
      bool generatedLines = false;
      foreach (var ps in report.PointSupports)
      {
        if (testOnly)
        {
          return true;
        }
        
        var r = AddRow(ps);
        int c = 0;
        r.AddCell(c++, ps.Name);
        // The DZ, RX and RY cells that follow all use the same pattern. Any type other than Free
        // or Fixed is shown as its K value through Unit.show with the unit label, using linear
        // force units for DZ and rotational stiffness units for both rotations.
        r.AddCell(c++, ps.PrintXY());
        
        //Z support

        if (ps.DZ.Type == PointSupportType.Free)
          r.AddCell(c++, "Free");
        else if (ps.DZ.Type == PointSupportType.Fixed)
          r.AddCell(c++, "Fixed");
        else
          r.AddCell(c++, Unit.show(ETUnit.LINEAR_FORCE_UNIT, ps.DZ.K, ETUnitFormat.NICE_UNIT, -1, ETShowUnit.SHOW_UNIT));

        //X rotation

        if (ps.RX.Type == PointSupportType.Free)
          r.AddCell(c++, "Free");
        else if (ps.RX.Type == PointSupportType.Fixed)
          r.AddCell(c++, "Fixed");
        else
          r.AddCell(c++, Unit.show(ETUnit.ROTATIONAL_STIFFNESS_UNIT, ps.RX.K, ETUnitFormat.NICE_UNIT, -1, ETShowUnit.SHOW_UNIT));

        //Y rotation

        if (ps.RY.Type == PointSupportType.Free)
          r.AddCell(c++, "Free");
        else if (ps.RY.Type == PointSupportType.Fixed)
          r.AddCell(c++, "Fixed");
        else
          r.AddCell(c++, Unit.show(ETUnit.ROTATIONAL_STIFFNESS_UNIT, ps.RY.K, ETUnitFormat.NICE_UNIT, -1, ETShowUnit.SHOW_UNIT));


        // A support without refinement shows -NA- rather than calling Report on null.
        r.AddCell(c++, ps.Refinement == null ? "-NA-" : ps.Refinement.Report());
        generatedLines = true;
      }
      return generatedLines;
    }

    #endregion

  }
}
