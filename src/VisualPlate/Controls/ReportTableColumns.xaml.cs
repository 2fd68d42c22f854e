using System; 
using System.Collections.ObjectModel; 
using System.Linq;
using System.Windows; 
using System.Windows.Controls; 
using IXRARIX.Data.Report; 
using IXRARIX.UI.Inspector; 
using IXRARIX.VisualPlate.Data; 
using IXRARIX.VisualPlate.Data.Reporting;
using IXRARIX.VisualPlate.Management; 

namespace IXRARIX.VisualPlate.Controls 
{ 
    /// <summary> 
    /// Control to show the columns of the selected table and their included 
    /// state. 
    /// </summary> 
    public partial class ReportTableColumns : UserControl 
    { 
        //_________________________________________________________________ 
        public ReportTableColumns() 
        { 
            InitializeComponent();
            // Created once here, before the list binds to it, and then cleared and refilled in
            // place, so the list's binding keeps pointing at the same collection.
            Columns = new ObservableCollection<UITableColumn>(); 

            // Only the list binds to this control, so its Columns binding resolves here while the
            // title label keeps the inherited context.
            mTableColumnsList.DataContext = this; 

            // Initialize drag drop handling. 
            mIncludedDragDropManager = new ListViewDragDropManager<UITableColumn>( 
                mTableColumnsList); 
            // The drag-drop manager reorders items itself; these handlers only set the allowed
            // effect and push the new order to the report once the drop lands.
            mTableColumnsList.DragEnter += OnListViewDragEnter; 
            mTableColumnsList.DragLeave += OnListViewDragLeave; 
            mTableColumnsList.Drop += OnListViewDrop; 
        } 

        //_________________________________________________________________ 
        /// <summary> 
        /// Listen for data change events. 
        /// </summary> 
        /// <param name = "change" >The change.</param > 
        public void OnChange(Change change) 
        { 
            // Changes that arrive with no open project or no active report leave the list as it
            // was.
            if (VP.Controller.IsProjectOpen) 
            { 
                IProgramTextReport report = VP.Controller.ActiveTextReport; 
                if (report == null) { return; } 
                IReportTable table = report.SelectedTable; 

                switch (change.Type) 
                { 
                    case ChangeType.Project: 
                    case ChangeType.Window: 
                    case ChangeType.ActiveTextReport: 
                    case ChangeType.ReportSourceChanged: 
                    case ChangeType.ReportTableSelected: 
                        // Every change that can swap the report or its table rebuilds the whole
                        // list, which also drops any unsaved order state.
                        ResetList(table); 
                        break; 
                } 
            } 
        } 


        //_________________________________________________________________ 
        /// <summary> 
        /// The list of columns. 
        /// </summary> 
        public ObservableCollection<UITableColumn> Columns 
        { 
            get 
            { 
                return mColumns; 
            } 
            set
            {
                mColumns = value; 
            }
        } 

        //_________________________________________________________________ 
        /// <summary> 
        /// Reset the list of columns. 
        /// </summary> 
        /// <param name = "table" >The table.</param > 
        private void ResetList(IReportTable table) 
        { 
            // Clearing first means a null table leaves the list empty with the "None" title.
            Columns.Clear(); 

            if (table != null) 
            { 
                mTableTitle.Content = "Columns to Display:"; 

                // Add the included columns in the order they are included. 
                foreach (ITableColumn column in table.IncludedColumns) 
                { 
                    UITableColumn uiColumn = new UITableColumn(column, true); 
                    Columns.Add(uiColumn); 
                } 

                // Then add the excluded available columns. 
                foreach (ITableColumn column in table.AvailableColumns) 
                { 
                    // Included columns were added above, so this check keeps each column from
                    // appearing twice.
                    if (!table.IsColumnIncluded(column)) 
                    { 
                        UITableColumn uiColumn = new UITableColumn(column, false); 
                        Columns.Add(uiColumn); 
                    } 
                } 
            } 
            else 
            { 
                mTableTitle.Content = "None"; 
            } 
        } 

        //_________________________________________________________________ 
        /// <summary> 
        /// Change the column list in response to column check box being 
        /// toggled. 
        /// </summary> 
        /// <param name = "sender" >The check box.</param> 
        /// <param name = "e" >The event.</param > 
        private void OnColumnCheck(object sender, RoutedEventArgs e) 
        { 
            CheckBox checkBox = sender as CheckBox; 
            if (checkBox != null) 
            { 
                // At least one column must stay included; when the click would untick the last
                // one, the box is re-ticked and the report is left unchanged.
                if (!ChangeIncludedColumns()) 
                { 
                    checkBox.IsChecked = true; 
                } 
            } 
        } 

        //_________________________________________________________________ 
        /// <summary> 
        /// Change which columns are inlcudded based onthe check boxes. 
        /// </summary> 
        /// <returns>True if successful.</returns> 
        private bool ChangeIncludedColumns() 
        { 
            // Walks the list in display order, so the included columns go to the report in the
            // order the user dragged them into.
            var includedColumns = new System.Collections.Generic.List< 
                ITableColumn>(); 
            foreach (UITableColumn column in Columns) 
            { 
                if (column.IsIncluded) 
                { 
                    includedColumns.Add(column.Column); 
                } 
            } 

            // An empty selection is never sent to the controller.
            if (includedColumns.Any()) 
            { 
                VP.Controller.ActiveReportColumnsChanged(includedColumns); 
                return true; 
            } 

            return false; 
        } 

        //_________________________________________________________________ 
        /// <summary> 
        /// Called to see if dragged item can be dropped. 
        /// </summary> 
        /// <param name = "sender" >The list view.</param> 
        /// <param name = "e" >The arguments.</param > 
        private void OnListViewDragEnter(object sender, DragEventArgs e) 
        { 
            e.Effects = DragDropEffects.Move; 
        } 

        //_________________________________________________________________ 
        /// <summary> 
        /// Called when item being dragged leaves a list view. 
        /// </summary> 
        /// <param name = "sender" >The list view.</param> 
        /// <param name = "e" >The arguments.</param > 
        private void OnListViewDragLeave(object sender, DragEventArgs e) 
        { 
            e.Effects = DragDropEffects.None; 
        } 

        //_________________________________________________________________ 
        /// <summary> 
        /// Called when an item is dropped on a list view. 
        /// </summary> 
        /// <param name = "sender" >The list view.</param> 
        /// <param name = "e" >The arguments.</param > 
        private void OnListViewDrop(object sender, DragEventArgs e) 
        { 
            // Drag-leave set the effect to None, so a drop after leaving the list does nothing.
            if (e.Effects == DragDropEffects.None) { return; } 

            if (sender == mTableColumnsList && mIncludedDragDropManager.IsDragInProgress) 
            { 
                // A reorder keeps the ticked set, so the result is ignored here.
                ChangeIncludedColumns(); 
            } 
        } 

        //_________________________________________________________________ 
        private ListViewDragDropManager<UITableColumn> mIncludedDragDropManager; 

        private ObservableCollection<UITableColumn> mColumns; 
    } 
}
