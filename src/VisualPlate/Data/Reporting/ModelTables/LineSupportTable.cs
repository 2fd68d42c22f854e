/*
 * Lists line support members in a model-group report table. The constructor fixes nine columns,
 * and GenerateTable writes one row per item of report.LineSupports in that same order.
 * GetStiffness supplies the last cell. IsAvailableForProject hides the table when the project has
 * no line supports, and SetSmallVersion trims the included columns.
 */
using System.Linq;
using IXRARIX.Core.Units;
using IXRARIX.Core.Utility;
using IXRARIX.Data.Report;
using IXRARIX.VisualPlate.Data.Structure;

namespace IXRARIX.VisualPlate.Data.Reporting.ModelTables
{
  public class LineSupportTable : BaseReportTable
  {
    public const string TitleString = "Line Supports";
    public LineSupportTable()
      : base(TitleString, TableGroup.Model, true)
    {
      AddTableColumn("Name", true);
      AddTableColumn("Material", true);
      AddTableColumn("Support",true);
      AddTableColumn("Length", ETUnit.LENGTH_LARGE_UNIT, true);
      AddTableColumn("X1", ETUnit.LENGTH_LARGE_UNIT, false);
      AddTableColumn("Y1", ETUnit.LENGTH_LARGE_UNIT, false);
      AddTableColumn("X2", ETUnit.LENGTH_LARGE_UNIT, false);
      AddTableColumn("Y2", ETUnit.LENGTH_LARGE_UNIT, false);
      AddTableColumn("Stiffness", ETUnit.LINEAR_ROTATIONAL_STIFFNESS_UNIT, false);
      ResetTableDefaults();
    }

    public override string Description
    {
      get { return "Displays one row per line support element with input properties."; }
    }

    #region Copy and Clone Functions

    public override ReportTable CloneDefault()
    {
      return new LineSupportTable();
    }


    #endregion

    #region Data

    public override System.Type DataType
    {
      get { return typeof (Member); }
    }

    public override bool IsAvailableForProject(IReadOnlyProject project)
    {
      return project.LineSupports.Any();
    }
    #endregion

    #region Report Functions

    /// <summary>
    /// Under testOnly, the first support returns true with no row added. An empty support list
    /// returns false in both modes.
    /// </summary>
    protected override bool GenerateTable(IProgramTextReport report, bool testOnly)
    {
      bool generatedLines = false;
      foreach (var m in report.LineSupports)
      {
        if (testOnly)
        {
          return true;
        }
        generatedLines = true;
        
        var r = AddRow(m);
        int c = 0;
        r.AddCell(c++, m.Name);
        // The material comes from the report rather than the member, so all rows share the same
        // name.
        r.AddCell(c++, report.Material.ShortName);
        r.AddCell(c++, m.LineSupportType.GetNiceName());
        r.AddCell(c++, m.Length);
        r.AddCell(c++, m.Node1.X);
        r.AddCell(c++, m.Node1.Y);
        r.AddCell(c++, m.Node2.X);
        r.AddCell(c++, m.Node2.Y);
        r.AddCell(c++, GetStiffness(m));
        
      }
      return generatedLines;
    }

    /// <summary>
    /// Returns the spring stiffness only for Spring supports. Every other support type yields NaN,
    /// so that cell carries no stiffness value for them.
    /// </summary>
    private static double GetStiffness(Member m)
    {
      if (m.LineSupportType != LineSupportType.Spring)
        return double.NaN;
        
      return m.LineSupportSpringStiffness;
    }

    /// <summary>
    /// Keeps the first three entries of IncludedColumns in the order that list holds them. Lists of
    /// three or fewer are left as they are.
    /// </summary>
    public void SetSmallVersion()
    {
      var c = IncludedColumns.Take(3).ToList();
      IncludedColumns = c;
    }

    #endregion
  }
}
