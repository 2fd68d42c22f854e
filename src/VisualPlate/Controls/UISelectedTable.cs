/*
 * Property-grid adapter for the report table the user has clicked into. Getters read the wrapped
 * table and fall back to placeholders when no table is selected. Setters leave the table untouched
 * and instead call controller commands that act on the active report's selected table. The
 * overrides tell the grid which properties to show, which sort columns to offer, how enum values
 * are labelled and whether the title can be edited.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using IXRARIX.Core.Utility.Reflection;
using IXRARIX.Data;
using IXRARIX.Data.Report;
using IXRARIX.VisualPlate.Data.Reporting;
using IXRARIX.VisualPlate.Management;

namespace IXRARIX.VisualPlate.Controls;

public class UISelectedTable : UIObject
{
    /// <summary>
    /// Null when no table is selected; each getter guards for that case.
    /// </summary>
    private readonly IReportTable mTable;
    private readonly ExtremeFilterBuilder mExtremes;
    /// <summary>
    /// Display-name maps built lazily on first use and shared by all instances.
    /// </summary>
    private static readonly Lazy<IReadOnlyDictionary<string, Enum>> mSortOrderMap;
    private static readonly Lazy<IReadOnlyDictionary<string, Enum>> mWidthTypeMap;

    [Browsable(false)]
    public IReportTable Table
    {
        get
        {
            return mTable;
        }
    }

    public UISelectedTable(IReportTable table)
    {
        mTable = table;
        // Built once from the table's filter at construction; stays null without a table.
        mExtremes = Table?.ExtremeFilter.ToBuilder();
    }

    [DisplayName("Title")]
    [Category("Selected Table")]
    [Description("The title to use at the top of the table in the report")]
    public string Title
    {
        get
        {
            // The placeholder text is also what IsPropertyReadOnly checks to lock the title.
            return Table?.Title ?? "(Click inside a table)";
        }
        set
        {
            // Blank or whitespace titles are ignored, so a table is never renamed to nothing.
            if (!string.IsNullOrWhiteSpace(value))
            {
                VP.Controller.ActiveReportRenameSelectedTable(value);
            }
        }
    }

    [Category("Selected Table")]
    [DisplayName("Sort Column")]
    [StringComboBox]
    [Description("Select which column to use when sorting the table data.\r\nThe remaining columns will be sorted in ascending order\r\nfrom left to right.")]
    public string SortColumn
    {
        get
        {
            if (Table == null)
            {
                return "";
            }
            if (!Table.IncludedColumns.Any())
            {
                return "";
            }
            // The table's SortColumn is an index into IncludedColumns, e.g. index 2 with headers
            // A, B, C returns C; the index must be below the column count for First to succeed.
            int index = Table.SortColumn;
            return Table.IncludedColumns.Skip(index).First().Header;
        }
        set
        {
            VP.Controller.ActiveReportSortColumn(value);
        }
    }

    [Category("Selected Table")]
    [DisplayName("Sort Order")]
    [Description("Ascending = A>Z and Smallest>Largest.\r\nDecending = Z>A and Largest>Smallest")]
    public ColumnSortOrder SortOrder
    {
        get
        {
            // Without a table the grid shows Ascending, Full width and No as defaults.
            return Table?.SortOrder ?? ColumnSortOrder.Ascending;
        }
        set
        {
            VP.Controller.ActiveReportSortOrder(value);
        }
    }

    [DisplayName("Result Offsets")]
    [Category("Selected Table")]
    [Description("Locations along member (3-201) for interpolated results. \r\nDecrease for shorter reports. Use other tables for locating exact extremes.")]
    public string MemberLocations
    {
        get
        {
            return Table?.MemberResultLocations.ToString() ?? "Error!";
        }
        set
        {
            // Only whole numbers from 2 to 201 are accepted; input such as "1" or "abc" is
            // silently ignored and the old value remains.
            if (int.TryParse(value, out var result) && result >= 2 && result <= 201)
            {
                VP.Controller.ActiveReportMemberResultLocations(result);
            }
        }
    }

    [Category("Selected Table")]
    [DisplayName("Page Width")]
    [Description("How much of the page width should the table occupy? Combine with Allow Side-by-Side to make shorter reports.")]
    public TableWidthType WidthType
    {
        get
        {
            return Table?.WidthType ?? TableWidthType.Full;
        }
        set
        {
            VP.Controller.ActiveReportWidthType(value);
        }
    }

    public ExtremeFilterBuilder Extremes
    {
        get
        {
            return mExtremes;
        }
    }

    [Category("Selected Table")]
    [DisplayName("Include Parameters")]
    [Description("Show or hide input design parameters and settings for each group.")]
    [BooleanText("Yes", "No")]
    public bool EchoInput
    {
        get
        {
            return Table?.EchoInput ?? false;
        }
        set
        {
            VP.Controller.ActiveReportDesignShowInput(value);
        }
    }

    /// <summary>
    /// SortOrder and WidthType use friendly-name maps in their drop-downs; every other property
    /// defers to the base converter.
    /// </summary>
    public override IReadOnlyDictionary<string, Enum> EnumConverter(string propertyName)
    {
        switch (propertyName)
        {
            case "SortOrder":
                return mSortOrderMap.Value;
            case "WidthType":
                return mWidthTypeMap.Value;
            default:
                return base.EnumConverter(propertyName);
        }
    }

    /// <summary>
    /// Nothing is shown without an open project. Title always shows so the placeholder prompt
    /// appears. Every other property needs a table, and some also need a capability: member
    /// locations only for base report tables that use them, extremes only where the table could
    /// show extremes only, parameters only with sub-tables, and sort settings not for graphic
    /// tables.
    /// </summary>
    public override bool Visible(string propertyName, string categoryName)
    {
        if (VP.Controller.IsProjectOpen)
        {
            bool hasTable = Table != null;
            switch (propertyName)
            {
                case "Title":
                    return true;
                case "MemberLocations":
                    if (!hasTable)
                    {
                        return false;
                    }
                    if (!(Table is BaseReportTable baseReportTable))
                    {
                        return false;
                    }
                    return baseReportTable.UsesMemberResultLocations;
                case "Extremes":
                    if (!hasTable)
                    {
                        return false;
                    }
                    return Table.CouldShowExtremesOnly;
                case "EchoInput":
                    if (!hasTable)
                    {
                        return false;
                    }
                    return Table.HasSubTables;
                case "SortColumn":
                case "SortOrder":
                    if (hasTable)
                    {
                        return Table.Group != TableGroup.Graphic;
                    }
                    return false;
                default:
                    return hasTable;
            }
        }
        return false;
    }

    public override IReadOnlyList<string> StringDropDownOptions(string propertyName)
    {
        // Only SortColumn gets choices: the included column headers in the same order the
        // SortColumn getter indexes them.
        bool hasTable = Table != null;
        if (propertyName == "SortColumn" && hasTable)
        {
            return Table.IncludedColumns.Select((ITableColumn c) => c.Header).ToList();
        }
        return new List<string>();
    }

    public override bool IsPropertyReadOnly(string propertyName)
    {
        if (propertyName == "Title")
        {
            // The title is locked while the placeholder shows, that is, while no table is
            // selected.
            return Title == "(Click inside a table)";
        }
        return base.IsPropertyReadOnly(propertyName);
    }

    static UISelectedTable()
    {
        mSortOrderMap = UIObject.MakeLazyMap(ReportEnumHelper.ColumnSortOrders, (ColumnSortOrder i) => i.Name());
        mWidthTypeMap = UIObject.MakeLazyMap(ReportEnumHelper.TableWidthTypes, (TableWidthType i) => i.Name());
    }
}
