using System;
using System.Collections.Generic;
using System.Linq;
using IXRARIX.Data.Report;
using IXRARIX.VisualPlate.Data;
using IXRARIX.VisualPlate.Data.Reporting;
using IXRARIX.VisualPlate.Management;
using Xunit;
using static VisualPlate.Tests.Model.ModelFixture;
using RecordingUI = VisualPlate.Tests.Shell.ShellTests.RecordingUI;

namespace VisualPlate.Tests.Reports
{
    /// <summary>
    /// A project made through the controller: the 20 x 10 slab of the load tests (a line
    /// stiffener, a load point, dead and live cases and a combination) with a line support along
    /// its lower edge and a point support at its upper right corner. Reports are made as the
    /// program makes them: a TextReport of the project with copies of the factory's tables.
    /// </summary>
    public abstract class ReportFixture
    {
        private readonly RecordingUI mUI = new RecordingUI();
        protected readonly Controller mController = new Controller();

        protected ReportFixture()
        {
            Loads.ControllerLoadTests.Start(mController, mUI);
            Assert.True(mController.AddLineSupport(P(0, 0), P(20, 0)));
            Assert.True(mController.AddPointSupport(P(20, 10)));
        }

        /// <summary>
        /// Live loads of -0.5 on the slab, the stiffener and the load point, and a dead circular
        /// area load varying in Y.
        /// </summary>
        protected void AddLoads()
        {
            mController.ChangeSelection(new IXRARIX.Data.BaseData[] { Project.Areas[0], Project.LineStiffeners[0], Project.LoadPoints[0] });
            Assert.True(mController.AddLoadsOnSelection(Project.ServiceCases[1], -0.5));
            mController.ChangeSelection(Array.Empty<IXRARIX.Data.BaseData>());
            Assert.True(mController.AddLoad(Project.ServiceCases[0], new IXRARIX.VisualPlate.Data.Loads.AreaLoad(IXRARIX.VisualPlate.Data.Loads.AreaLoad.AreaLoadType.Circle)
                { Center = new IXRARIX.Core.Geometry.Point3D(5, 5), Radius = 2, PressureLoadType = IXRARIX.VisualPlate.Data.Loads.AreaLoad.PressureType.LinearY, StartPressure = -1, EndPressure = -2, Mx = 1, My = -2 }));
        }

        protected Project Project => mController.Project;

        /// <summary>
        /// The change the controller last sent to the UI.
        /// </summary>
        protected Change LastChange => mUI.Changes.Last();

        /// <summary>
        /// A report of the project holding the factory's table of type T; the report's copy of it.
        /// </summary>
        protected static ReportTable Add<T>(TextReport report) where T : IReportTable =>
            report.AddTable(TableFactory.Instance.Tables.OfType<T>().Single());

        protected TextReport NewReport() => new TextReport(Project, ReportStatus.ProjectReport);

        /// <summary>
        /// The rows the table generates in a new report of the project: the texts of the
        /// included columns.
        /// </summary>
        protected List<string[]> Rows<T>(TextReport report = null) where T : IReportTable
        {
            report ??= NewReport();
            var table = Add<T>(report);
            report.Generate();
            return Rows(table);
        }

        protected static List<string[]> Rows(IReportTable table) =>
            Enumerable.Range(0, table.GeneratedRowCount).Select(r => Enumerable.Range(0, table.IncludedColumns.Count).Select(c => table.GeneratedCell(r, c).Text).ToArray()).ToList();

        /// <summary>
        /// A value as a column of that unit prints it.
        /// </summary>
        protected static string Show(double value, IXRARIX.Core.Units.ETUnit unit) => new TableColumn("", unit, true, false).PhysicalText(value);
    }
}
