using IXRARIX.Data.Report;
using IXRARIX.VisualPlate.Data.Reporting.LoadTables;
using IXRARIX.VisualPlate.Data.Reporting.ModelTables;
using IXRARIX.VisualPlate.Data.Reporting.ProjectTables;
using IXRARIX.VisualPlate.Data.Reporting.ResultTables;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media.Imaging;

namespace IXRARIX.VisualPlate.Data.Reporting
{
    /// <summary>
    /// A report that contains a variety of tables to be included
    /// </summary>
    public class FullReport : TextReport
    {
        #region Fields

        /// <summary>
        /// The table types (ReportTypeDefinitions.TableTypes) a full report does not take from its
        /// groups: the two summary tables, which it adds first, and the table of contents.
        /// </summary>
        private static readonly Type[] mNotFromGroups = new Type[]
        {
            typeof(ProjectSettingsTable),
            typeof(ModelSummaryTable),
            typeof(TableOfContentsTable)
        };

        #endregion Fields

        #region Constructor

        /// <summary>
        /// Constructor.  Adds the tables to be included
        /// </summary>
        public FullReport(IReadOnlyProject project, IDictionary<Type, IEnumerable<BitmapSource>> images, IEnumerable<TableGroup> groups)
            : base(project, ReportStatus.SystemReport)
        {
            // The two summary tables always come first, whatever groups are selected, and each
            // takes half the page width.
            AddSummaryTables();

            // The project plot is added only when images were supplied and the Graphic group was
            // requested. Groups are then added in a fixed order: Project, Model, Loads, Results.
            if (images.Count > 0 && groups.Contains(TableGroup.Graphic))
                AddProjectImage(images);
            if (groups.Contains(TableGroup.Project))
                AddByGroup(project, r => r.Group == TableGroup.Project);
            if (groups.Contains(TableGroup.Model))
                AddByGroup(project, r => r.Group == TableGroup.Model);
            if (groups.Contains(TableGroup.Loads))
                AddByGroup(project, r => r.Group == TableGroup.Loads);
            if (groups.Contains(TableGroup.Results))
                AddByGroup(project, r => r.Group == TableGroup.Results);
        }

        private void AddSummaryTables()
        {
            AddTable(new ProjectTables.ProjectSettingsTable()).WidthType = TableWidthType.Half;
            AddTable(new ModelTables.ModelSummaryTable()).WidthType = TableWidthType.Half;
        }

        private void AddProjectImage(IDictionary<Type, IEnumerable<BitmapSource>> images)
        {
            var projectImages = GetImages(images, typeof(ModelInfo));
            // Only the first image stored under the project graphic type is used. A missing key
            // yields null and no plot is added.
            if (projectImages != null)
            {
                GraphicTable projectPlot = new GraphicTable(@"Entire Project Plot", projectImages.First());
                AddTable(projectPlot);
            }
        }

        #endregion Constructor

        #region Methods

        private void AddByGroup(IReadOnlyProject project, Func<IReportTable, bool> filter)
        {
            AddToReport(GetTables(project, filter));
        }

        private void AddToReport(IEnumerable<BaseReportTable> toAdd)
        {
            // Only the first table of each group starts on a new page, so every group begins on
            // its own page. A group with no qualifying tables adds no page break.
            bool isFirst = true;
            foreach (var tab in toAdd)
            {
                AddTable(tab).PageBreakBefore = isFirst;
                isFirst = false;
            }
        }

        private static IEnumerable<BaseReportTable> GetTables(IReadOnlyProject project, Func<IReportTable, bool> filter)
        {
            // The filter selects the group, the type check drops the tables added otherwise, and
            // the availability check drops tables whose data is absent from the project.
            return TableFactory.Instance.Tables.Where(filter).OfType<BaseReportTable>().Where(t => CanAddTable(project, t));
        }

        private static bool CanAddTable(IReadOnlyProject project, BaseReportTable t)
        {
            return !mNotFromGroups.Contains(t.GetType()) && t.IsAvailableForProject(project);
        }

        private static IEnumerable<BitmapSource> GetImages(IDictionary<Type, IEnumerable<BitmapSource>> images, Type t)
        {
            return images.ContainsKey(t) ? images[t] : null;
        }
        #endregion Methods
    }
}
