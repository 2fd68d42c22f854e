using System; 
using IXRARIX.Data.Report; 
using IXRARIX.UI.Inspector; 
using IXRARIX.VisualPlate.Data; 
using IXRARIX.VisualPlate.Data.Reporting;
using IXRARIX.VisualPlate.Management; 
using System.Windows; 
using System.Windows.Controls; 

namespace IXRARIX.VisualPlate.Controls 
{ 
    /// <summary> 
    /// Control that displays table filter options, and the selected table's 
    /// columns and their display order. 
    /// </summary> 
    public partial class SelectedTableInspector : UserControl 
    { 
        //_________________________________________________________________ 
        public SelectedTableInspector() 
        { 
            InitializeComponent(); 
        } 

        //_________________________________________________________________ 
        /// <summary> 
        /// Called when the data for the inspected object changes externally, 
        /// i.e. not by the inspector itself. 
        ///  
        /// Usually the control will just refresh its display to show the new 
        /// values, but it can do any other processing if desired. 
        ///  
        /// </summary> 
        public void OnChange(Change change) 
        { 
            if (VP.Controller.IsProjectOpen) 
            { 
                // The column list is refreshed before the filter inspector is rebuilt for the same
                // change.
                mReportTableColumns.OnChange(change); 
                IProgramTextReport report = VP.Controller.ActiveTextReport; 

                // A report with no included tables is treated like having no selected table, even
                // if SelectedTable is set.
                UISelectedTable uiSelectedTable = new UISelectedTable( 
                    report != null && 
                    report.IncludedTables.Count > 0 ? report.SelectedTable : null); 

                // A new inspector is built on every change, so it always shows the current table's
                // filter rather than a stale one.
                mTableFilterInspector.Inspector = new NotifyInspector( 
                    uiSelectedTable, Modified); 
            } 
        } 

        //_________________________________________________________________ 
        /// <summary> 
        /// Called when the inspector modifies shared data. 
        /// </summary> 
        private void Modified() 
        { 
            // Reads back the object this control gave the inspector, so the cast follows from what
            // OnChange set.
            UISelectedTable uiSelectedTable = (UISelectedTable) 
                ((SingleInspector)mTableFilterInspector.Inspector).Single; 
            ExtremeFilter filter = uiSelectedTable.Table?.ExtremeFilter; 
            ExtremeFilter newFilter = uiSelectedTable.Extremes?.ToImmutable(); 
            // Only a real difference is pushed to the controller; a missing table or missing
            // extremes skips the update.
            if (filter != null && 
                newFilter != null && 
                !filter.Equals(newFilter)) 
            { 
                VP.Controller.ActiveReportShowExtremes(newFilter); 
            } 
        } 
    } 
}
