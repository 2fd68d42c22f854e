/*
 * Checks the rows of the point, line, uniform area and linear area load tables against the loads
 * that ReportFixture.AddLoads places, which the constructor runs before each test. Most expected
 * cells are built from each load's own values passed through Show, so the tests check column order
 * and unit formatting more than fixed numbers.
 */
using System.Linq;
using IXRARIX.Core.Engineering;
using IXRARIX.VisualPlate.Data.Loads;
using IXRARIX.VisualPlate.Data.Reporting;
using IXRARIX.VisualPlate.Data.Reporting.LoadTables;
using Xunit;
using static IXRARIX.Core.Units.ETUnit;

namespace VisualPlate.Tests.Reports
{
    /// <summary>
    /// The load tables give a row per load of each service case, with the load's own values.
    /// </summary>
    [Collection("Model")]
    public class LoadTableTests : ReportFixture
    {
        public LoadTableTests() => AddLoads();

        /// <summary>
        /// The case order follows the fixture: index 0 is the dead case and index 1 the live one.
        /// </summary>
        private ServiceCase Dead => Project.ServiceCases[0];
        private ServiceCase Live => Project.ServiceCases[1];

        [Fact]
        public void PointAndLineLoads()
        {
            var p = Live.NodeLoads.Single();
            Assert.Equal(new[] { p.Element.Name, "Live", Show(p.Fz, FORCE_UNIT), Show(p.Mx, MOMENT_UNIT), Show(p.My, MOMENT_UNIT) }, Rows<PointLoadTable>().Single());
            var m = Live.MemberLoads.Single();
            // The line load columns hold the member load's resultants in DZ, RX and RY.
            Assert.Equal(new[] { m.Member.Name, "Live", Show(m.Resultant(GlobalDOF.DZ), FORCE_UNIT), Show(m.Resultant(GlobalDOF.RX), MOMENT_UNIT), Show(m.Resultant(GlobalDOF.RY), MOMENT_UNIT) },
                Rows<LineLoadTable>().Single());
        }

        [Fact]
        public void UniformAndLinearAreaLoads()
        {
            var u = Live.AreaLoads.Single();
            Assert.Equal(new[] { Project.Areas[0].Name, "Live", Show(u.StartPressure, PRESSURE_UNIT), Show(u.Mx, MOMENT_UNIT), Show(u.My, MOMENT_UNIT), u.Center.Print(), u.AreaLoadTypeName[u.Type], Show(u.LoadArea, AREA_LARGE_UNIT) },
                Rows<UniformAreaLoadTable>().Single());
            var l = Dead.AreaLoads.Single();
            // A linear row starts with the case name rather than an area name, and it shows the
            // pressures -1 and -2 and the moments 1 and -2 given in AddLoads.
            Assert.Equal(new[] { "Dead", l.Center.Print(), "Circle", "Linear in Y", Show(l.Start, LENGTH_LARGE_UNIT), Show(l.End, LENGTH_LARGE_UNIT), Show(-1, PRESSURE_UNIT), Show(-2, PRESSURE_UNIT),
                Show(1, MOMENT_UNIT), Show(-2, MOMENT_UNIT), Show(l.LoadArea, AREA_LARGE_UNIT) }, Rows<LinearAreaLoadTable>().Single());
        }
    }
}
