using System;
using System.Collections.Generic;
using System.Linq;
using IXRARIX.Data.Report;

namespace IXRARIX.VisualPlate.Data.Reporting
{
    /// <summary>
    /// One table of every type a report may hold (ReportTypeDefinitions.TableTypes), offered in
    /// the menus, the full report and the status panel. A report adds copies of them.
    /// </summary>
    public sealed class TableFactory
    {
        #region Statics

        public static TableFactory Instance { get; } = new TableFactory();

        #endregion

        #region Constructor

        private TableFactory()
        {
            Tables = ReportTypeDefinitions.TableTypes.Select(t => (IReportTable)Activator.CreateInstance(t)).ToList();
        }

        #endregion

        #region Properties

        public IReadOnlyList<IReportTable> Tables { get; }

        #endregion
    }
}
