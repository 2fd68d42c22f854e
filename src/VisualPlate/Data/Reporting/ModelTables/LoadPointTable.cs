/*
 * Lists load points in a model-group report table with three columns: name, location text from
 * PrintXY, and mesh refinement. GenerateTable fills one row per item of report.LoadPoints, and
 * IsAvailableForProject hides the table when there are none.
 */
using System.Linq;
using IXRARIX.Core.Interfaces;
using IXRARIX.Data.Report;
using IXRARIX.VisualPlate.Data.Structure;

namespace IXRARIX.VisualPlate.Data.Reporting.ModelTables
{
  class LoadPointTable : BaseReportTable
  {
    public const string TitleString = "Load Points";
    public LoadPointTable() : base(TitleString, TableGroup.Model, true)
    {
      AddTableColumn("Name", true);
      AddTableColumn("Location", true);
      AddTableColumn("Mesh Refinement", true);      
      ResetTableDefaults();
    }

    public override string Description
    {
      get { return "Displays one row per load point, with input information."; }
    }

    #region Copy and Clone Functions

    public override ReportTable CloneDefault()
    {
      return new LoadPointTable();
    }

    #endregion

    #region Data

    public override System.Type DataType
    {
      get { return typeof (LoadPoint); }
    }

    public override bool IsAvailableForProject(IReadOnlyProject project)
    {
      return project.LoadPoints.Any();
    }
    #endregion

    #region Report Functions

    /// <summary>
    /// In testOnly mode, it returns true on the first load point without adding a row. It returns
    /// false when the list is empty.
    /// </summary>
    protected override bool GenerateTable(IProgramTextReport report, bool testOnly)
    {
      bool generatedLines = false;
      foreach (var lp in report.LoadPoints)
      {
        if (testOnly)
        {
          return true;
        }
        
        var r = AddRow(lp);
        int c = 0;
        r.AddCell(c++, lp.Name);
        r.AddCell(c++, lp.PrintXY());
        // A load point with no refinement shows -NA- instead of calling Report on null.
        r.AddCell(c++, lp.Refinement == null ? "-NA-" : lp.Refinement.Report());
        generatedLines = true;
      }
      return generatedLines;
    }

    #endregion

  }
}
