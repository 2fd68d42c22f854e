/*
 * Produces a one-cell text summary of the model. The constructor sets a single column and turns
 * column headers off. GenerateTable builds one multi-line string from report.Project, with the
 * boundary net area and counts of supports, stiffeners, service cases and loads, and adds it as a
 * row with no data object. IsAvailableForProject always returns true, so the table is offered for
 * any project.
 */
using System;
using System.Linq;
using IXRARIX.Core.Units;
using IXRARIX.Data.Report;
using IXRARIX.VisualPlate.Data.Loads;

namespace IXRARIX.VisualPlate.Data.Reporting.ModelTables
{
  class ModelSummaryTable : BaseReportTable
  {
    public const string TitleString = "Model Summary";
    public ModelSummaryTable()
      : base(TitleString, TableGroup.Model, false)
    {
      AddTableColumn(TitleString, true, false);
      ResetTableDefaults();
      ShowColumnHeaders = false;
    }

    public override string Description
    {
      get { return "Displays a summary of the model elements in this model."; }
    }

    #region Copy and Clone Functions

    public override ReportTable CloneDefault()
    {
      return new ModelSummaryTable();
    }

    #endregion

    #region Data

    public override Type DataType
    {
      get { return typeof (object); }
    }

    #endregion

    #region Report Functions

    #region PLATE

    /// <summary>
    /// Without a project, it returns false and adds nothing. With a project, testOnly returns true
    /// before any row is made.
    /// </summary>
    protected override bool GenerateTable(IProgramTextReport report, bool testOnly)
    {
      bool generatedLines = false;
      if (report.Project != null)
      {
        var p = report.Project;

        if (testOnly)
        {
          return true;
        }
        generatedLines = true;

        // The row is tied to null because the summary describes no single model object.
        var r = AddRow(null);
        int c = 0;

        var s = "Model Summary:\n";

        //Model Area
        s += "     Plate Model Boundary Net Area: " + Unit.show(ETUnit.AREA_LARGE_UNIT, p.Model.Boundary.NetArea, ETUnitFormat.NICE_UNIT, -1, ETShowUnit.SHOW_UNIT);

        //Load Points
        if (p.LoadPoints.Any())
          s += "\n     " + p.LoadPoints.Count().ToString() + " Load Point(s)";

        //Point Supports
        if (p.PointSupports.Any())
          s += "\n     " + p.PointSupports.Count().ToString() + " Point Supports(s)";

        //Line Support
        if ( p.LineSupports.Any())
          s += "\n     " + p.LineSupports.Count().ToString() + " Line Support(s)";

        //Line Stiffener
        if (p.LineStiffeners.Any())
          s += "\n     " + p.LineStiffeners.Count().ToString() + " Line Stiffener(s)";

        // This line is written even when the count is zero, for example 0 Service Case(s) With
        // Loads, and the loop below then adds no names.
        s += "\n     " + p.ServiceCases.Count(sc => !sc.IsEmpty).ToString() + " Service Case(s) With Loads";

        // The first name follows a colon and later ones follow a comma, so cases D and L append ':
        // D, L' to the count line.
        bool first = true;
        foreach (var sc in p.ServiceCases.Where(sc => !sc.IsEmpty))
        {
          if (first)
            s += ": ";
          else
            s += ", ";
          first = false;
          s += sc.Name;          
        }

        //Area Loads
        if (p.Loads.Any(l => l is AreaLoad))
          s += "\n     " + p.Loads.Count(l => l is AreaLoad).ToString() + " Area Load(s)";

        //Point Loads
        if (p.Loads.Any(l => l is PointLoad))
          s += "\n     " + p.Loads.Count(l => l is PointLoad).ToString() + " Point Load(s)";

        //Line Loads
        if (p.Loads.Any(l => l is MemberLoad))
          s += "\n     " + p.Loads.Count(l => l is MemberLoad).ToString() + " Line Load(s)";

        // All summary lines, separated by newline characters, go into this single cell.
        r.AddCell(c++, s);
      }
      return generatedLines;
    }

    #endregion

    public override bool IsAvailableForProject(IReadOnlyProject project)
    {
      return true;
    }
    #endregion
  }
}
