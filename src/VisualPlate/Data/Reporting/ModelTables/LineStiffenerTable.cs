/*
 * Lists line stiffener members in a model-group report table, one row per item of
 * report.LineStiffeners. The constructor's twelve columns set the order that GenerateTable's
 * running cell index must match, with the four end coordinates last. SetSmallVersion can cut the
 * included columns down after construction.
 */
using System.Linq;
using IXRARIX.Core.Units;
using IXRARIX.Data.Report;
using IXRARIX.VisualPlate.Data.Structure;

namespace IXRARIX.VisualPlate.Data.Reporting.ModelTables
{
  public class LineStiffenerTable : BaseReportTable
  {
    public const string TitleString = "Line Stiffeners";
    public LineStiffenerTable()
      : base(TitleString, TableGroup.Model, true)
    {
      AddTableColumn("Name", true);
      AddTableColumn("Section", true);
      AddTableColumn("Offset", ETUnit.LENGTH_SMALL_UNIT, true);
      AddTableColumn("Beta", ETUnit.ANGLE_UNIT, true);
      AddTableColumn("Material", true);
      AddTableColumn("Self Weight", true);
      AddTableColumn("Length", ETUnit.LENGTH_LARGE_UNIT, true);
      AddTableColumn("Weight", ETUnit.FORCE_UNIT, true);
      AddTableColumn("X1", ETUnit.LENGTH_LARGE_UNIT, false);
      AddTableColumn("Y1", ETUnit.LENGTH_LARGE_UNIT, false);
      AddTableColumn("X2", ETUnit.LENGTH_LARGE_UNIT, false);
      AddTableColumn("Y2", ETUnit.LENGTH_LARGE_UNIT, false);
      ResetTableDefaults();
    }

    public override string Description
    {
      get { return "Displays one row per line stiffener with input properties."; }
    }

    #region Copy and Clone Functions

    public override ReportTable CloneDefault()
    {
      return new LineStiffenerTable();
    }


    #endregion

    #region Data

    public override System.Type DataType
    {
      get { return typeof (Member); }
    }

    public override bool IsAvailableForProject(IReadOnlyProject project)
    {
      return project.LineStiffeners.Any();
    }
    #endregion

    #region Report Functions

    /// <summary>
    /// Under testOnly, the loop returns true at the first stiffener without writing any rows. With
    /// no stiffeners, it returns false.
    /// </summary>
    protected override bool GenerateTable(IProgramTextReport report, bool testOnly)
    {
      bool generatedLines = false;
      foreach (var m in report.LineStiffeners)
      {
        if (testOnly)
        {
          return true;
        }

        var r = AddRow(m);
        int c = 0;
        r.AddCell(c++, m.Name);
        r.AddCell(c++, m.Section.SectionName);
        r.AddCell(c++, m.OffsetZ);
        r.AddCell(c++, m.Theta);
        r.AddCell(c++, m.Material.ShortName);
        r.AddCell(c++, m.NeedSelfWeight ? "Yes" : "No");
        r.AddCell(c++, m.Length);
        // Weight is reported as 0 when self weight is off. For example, a member whose
        // NeedSelfWeight is false shows No and 0, whatever its Weight holds.
        r.AddCell(c++, m.NeedSelfWeight ? m.Weight : 0);
        r.AddCell(c++, m.Node1.X);
        r.AddCell(c++, m.Node1.Y);
        r.AddCell(c++, m.Node2.X);
        r.AddCell(c++, m.Node2.Y);
        
        generatedLines = true;
      }
      return generatedLines;
    }
    /// <summary>
    /// Keeps only the first three entries of IncludedColumns, in whatever order that list holds
    /// them. Calling it again changes nothing once three or fewer remain.
    /// </summary>
    public void SetSmallVersion()
    {
      var c = IncludedColumns.Take(3).ToList();
      IncludedColumns = c;
    }
    #endregion
  }
}
