namespace IXRARIX.VisualPlate.Data
{
    /// <summary>
    /// What a change touched, so that each view brings up to date only what it shows of that.
    /// </summary>
    public enum ChangeType
    {
        None,
        Everything,
        /// <summary>Another project is open.</summary>
        Project,
        Data,
        Criteria,
        Selection,
        Position,
        Shape,
        Units,
        /// <summary>A view setting (filter, view type, grid) changed, not the project.</summary>
        Window,
        AnalysisDone,
        ActiveTextReport,
        ReportCreated,
        ReportSourceChanged,
        ReportTableSelected,
        ReportTableSelect = ReportTableSelected,
    }
}
