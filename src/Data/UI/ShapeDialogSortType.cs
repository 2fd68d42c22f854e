/*
 * Sort orders for a shape list: database order forwards or reversed, or by area ascending or
 * descending.
 */
namespace IXRARIX.Data.UI
{
    public enum ShapeDialogSortType { DatabaseOrder, DatabaseOrderReversed, AreaAscending, AreaDescending }
}
