/*
 * Shows an IInspector in a property grid. Setting Inspector subscribes to its Invalidated event,
 * and each invalidation rebuilds every grid item from Items(). Each item keeps the inspector and
 * row it was built from, so commits and dialog clicks go back to that pair. Edit writes the value
 * and then calls OnObjectsModified. If the value is rejected, it shows a warning and calls Refresh
 * so the grid shows the stored value again.
 */
using System;
using System.Linq;
using System.Windows.Controls;
using ActiproSoftware.Windows.Controls.PropertyGrid;
using IXRARIX.Core.Utility;
using IXRARIX.Data;

namespace IXRARIX.UI.Inspector
{
    /// <summary>
    /// Shows an inspector's rows in a property grid and hands the user's edits back to it.
    /// </summary>
    public class InspectorControl : UserControl
    {
        private readonly PropertyGrid mGrid = new PropertyGrid();
        private IInspector mInspector;

        //--------------------------------------------------------------------------
        public InspectorControl()
        {
            Content = mGrid;
        }

        //--------------------------------------------------------------------------
        /// <summary>
        /// The inspector shown; null shows nothing.
        /// </summary>
        public IInspector Inspector
        {
            get => mInspector;
            set
            {
                // The old inspector is unsubscribed first so that its later invalidations stop
                // rebuilding this grid.
                if (mInspector != null)
                    mInspector.Invalidated -= ShowItems;
                mInspector = value;
                if (mInspector != null)
                    mInspector.Invalidated += ShowItems;
                ShowItems();
            }
        }

        //--------------------------------------------------------------------------
        /// <summary>
        /// The width of the names column.
        /// </summary>
        public double NameWidth
        {
            get => mGrid.NameColumnWidth;
            set
            {
                mGrid.NameColumnWidth = value;
                ShowItems();
            }
        }

        //--------------------------------------------------------------------------
        private void ShowItems()
        {
            // The Enter-key setting is read again on every rebuild, so a changed preference
            // applies from the next invalidation.
            mGrid.EnterMovesToNextRow = UIObject.TreatEnterAsTab.BoolValue;
            mGrid.SetItems(mInspector == null ? Enumerable.Empty<PropertyGridItem>() : mInspector.Items().Select(GridItem).ToList());
        }

        //--------------------------------------------------------------------------
        private PropertyGridItem GridItem(IXRARIXPropertyInfo row)
        {
            // Keeping the inspector in a local means an item built for one inspector still commits
            // to it even after Inspector is replaced.
            IInspector inspector = mInspector;
            var item = new PropertyGridItem
            {
                Category = row.Category,
                DisplayName = row.HasUnits && !string.IsNullOrEmpty(row.UnitLabel) ? row.DisplayName + " (" + row.UnitLabel + ")" : row.DisplayName,
                Description = row.Description,
                IsReadOnly = row.IsPropertyReadOnly,
                ValueText = row.DisplayBoolean() ?? row.GetValue()?.ToString() ?? string.Empty,
                Commit = value => Edit(inspector, row, value),
            };
            // The checks run in this order. Dialog rows get a click action. Enum rows list their
            // option names. String combo rows list their strings. A bool row gets a check box only
            // when it has boolean display text.
            if (row.IsDialogControl)
                item.Click = () => inspector.ShowDialog(row.ID);
            else if (row.DropDownOptions != null)
                item.Options = row.DropDownOptions.Keys.ToList();
            else if (row.IsStringComboBox)
                item.Options = row.StringDropDownOptions;
            else if (row.GetRawValue() is bool flag && row.DisplayBoolean() != null)
                item.Checked = flag;
            return item;
        }

        //--------------------------------------------------------------------------
        /// <summary>
        /// Sets the row from the text the user entered, then tells the inspector; a text that is not
        /// a valid value is refused with a warning and changes nothing.
        /// </summary>
        private static void Edit(IInspector inspector, IXRARIXPropertyInfo row, string text)
        {
            try
            {
                // Bool rows with display text take the committed "True" or "False" through
                // bool.Parse; any other text goes to the row, which does its own conversion.
                if (row.GetRawValue() is bool && row.DisplayBoolean() != null)
                    row.SetValue(bool.Parse(text));
                else
                    row.SetValue(text);
            }
            catch (Exception ex) when (ex is IXRARIXException || ex is FormatException || ex is OverflowException || ex is ArgumentException)
            {
                // Only these kinds of exception count as bad input; anything else is passed on.
                // The Refresh discards the user's text by showing the unchanged value again.
                MessageBoxLink.ShowWarning(ex.Message, row.DisplayName);
                inspector.Refresh();
                return;
            }
            // This is reached only after a value was set, so the inspector commits, for example by
            // telling the views, after valid edits only.
            inspector.OnObjectsModified();
        }
    }
}
