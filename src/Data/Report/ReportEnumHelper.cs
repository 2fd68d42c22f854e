/*
 * Lists the values of two report enums for choice lists and gives each value a display name
 * through extension methods.
 */
using System.Collections.Generic;
using IXRARIX.Core.Utility;

namespace IXRARIX.Data.Report
{
    /// <summary>
    /// The values of the report enums offered in lists, and their display names.
    /// </summary>
    public static class ReportEnumHelper
    {
        public static IEnumerable<ColumnSortOrder> ColumnSortOrders => EnumHelpers.EnumerateEnum<ColumnSortOrder>();

        public static IEnumerable<TableWidthType> TableWidthTypes => EnumHelpers.EnumerateEnum<TableWidthType>();

        /// <summary>
        /// Every value other than Ascending is named Descending.
        /// </summary>
        public static string Name(this ColumnSortOrder order) => order == ColumnSortOrder.Ascending ? "Ascending" : "Descending";

        public static string Name(this TableWidthType width)
        {
            switch (width)
            {
                case TableWidthType.Half:
                    return "Half Page";
                case TableWidthType.Third:
                    return "One Third Page";
                case TableWidthType.TwoThirds:
                    return "Two Thirds Page";
                // Full, and every value without its own case, is named Full Page.
                default:
                    return "Full Page";
            }
        }
    }
}
