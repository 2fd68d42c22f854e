/*
 * Checks the rows of the model tables (summary, areas, vertices, point supports, load points, line
 * supports and line stiffeners) against the fixture project's own objects. Most expected cells
 * come from the objects through Show or Unit.show, so the tests fix column order and formatting.
 * The point support test also fixes literal text for locations in feet, with no thousands
 * separators.
 */
using System.Linq;
using IXRARIX.Core.Geometry;
using IXRARIX.Core.Interfaces;
using IXRARIX.Core.Units;
using IXRARIX.Core.Utility;
using IXRARIX.VisualPlate.Data.Reporting;
using IXRARIX.VisualPlate.Data.Reporting.ModelTables;
using IXRARIX.VisualPlate.Management.ViewModels.Model;
using Xunit;
using static IXRARIX.Core.Units.ETUnit;

namespace VisualPlate.Tests.Reports
{
    /// <summary>
    /// The model tables report the project's objects with their own values.
    /// </summary>
    [Collection("Model")]
    public class ModelTableTests : ReportFixture
    {
        [Fact]
        public void TheSummaryCountsTheModel()
        {
            AddLoads();
            // The summary is a single cell whose lines are split on newlines, and loads appear in
            // it only after AddLoads: two area loads, being the live slab load and the dead
            // circle.
            string summary = Rows<ModelSummaryTable>().Single().Single();
            Assert.Equal(new[]
            {
                "Model Summary:",
                "     Plate Model Boundary Net Area: " + Unit.show(AREA_LARGE_UNIT, Project.Model.Boundary.NetArea, ETUnitFormat.NICE_UNIT, -1, ETShowUnit.SHOW_UNIT),
                "     1 Load Point(s)", "     1 Point Supports(s)", "     1 Line Support(s)", "     1 Line Stiffener(s)",
                "     2 Service Case(s) With Loads: Dead, Live", "     2 Area Load(s)", "     1 Point Load(s)", "     1 Line Load(s)",
            }, summary.Split('\n'));
        }

        [Fact]
        public void BoundariesAndVerticesGiveTheirValues()
        {
            var a = Project.Areas.Single();
            Assert.Equal(new[] { a.Name, Show(a.NetArea, AREA_LARGE_UNIT), a.Centroid.PrintXY(), a.Vertices.Count().ToString(), "No", Show(a.Mesh.Thickness, LENGTH_SMALL_UNIT), "Yes", Project.Model.Material.ShortName },
                Rows<AreaTable>().Single());
            Assert.Equal(Project.Vertices.Select(v => new[] { v.Name, Show(v.X, LENGTH_LARGE_UNIT), Show(v.Y, LENGTH_LARGE_UNIT) }), Rows<VertexTable>());
        }

        [Fact]
        public void PointsGiveTheirSupportsAndRefinement()
        {
            var ps = Project.PointSupports.Single();
            // The location in the display length unit (ft), as the numeric columns print.
            Assert.Equal(new[] { ps.Name, "(1.667, 0.8333)", "Fixed", "Fixed", "Fixed", "-NA-" }, Rows<PointSupportTable>().Single());
            // The numbers of a pair or triple carry no thousands separator.
            Assert.True(mController.AddPointSupport(Model.ModelFixture.P(14400, 60)));
            // Coordinates 14400 and 60 show as 1200 and 5 ft, a factor of 12, which is also how
            // (20, 10) becomes (1.667, 0.8333).
            Assert.Equal("(1200, 5)", Rows<PointSupportTable>().Last()[1]);
            // The support's own Print adds a third coordinate of 0 and no unit.
            Assert.Equal("(1200, 5, 0)", Project.PointSupports.Last().Print());
            Assert.True(mController.AddRectangleBoundary(new Point3D(14400, 60, 0), 24, 24));
            // The 24 x 24 rectangle is centred on the given point, so its centroid is that point,
            // which UIArea prints with the unit ft.
            Assert.Equal("(1200, 5, 0 ft)", new UIArea(Project.Areas.Last()).Centroid);
            var lp = Project.LoadPoints.Single();
            // A refinement of 2.5 shows in the third column as a maximum element area in the large
            // area unit.
            lp.Refinement = new IXRARIX.Data.TwoD.MeshRefinement(2.5);
            Assert.Equal(new[] { lp.Name, lp.PrintXY(), "Max Element Area " + Unit.show(AREA_LARGE_UNIT, 2.5, ETUnitFormat.NICE_UNIT, -1, ETShowUnit.SHOW_UNIT) },
                Rows<LoadPointTable>().Single());
        }

        [Fact]
        public void MembersGiveTheirProperties()
        {
            var ls = Project.LineSupports.Single();
            // The material column shows the model's material name.
            Assert.Equal(new[] { ls.Name, Project.Model.Material.ShortName, ls.LineSupportType.GetNiceName(), Show(ls.Length, LENGTH_LARGE_UNIT) }, Rows<LineSupportTable>().Single());
            var b = Project.LineStiffeners.Single();
            // The weight column shows 0 when self-weight is off, whatever the beam's Weight is.
            Assert.Equal(new[] { b.Name, b.Section.SectionName, Show(b.OffsetZ, LENGTH_SMALL_UNIT), Show(b.Theta, ANGLE_UNIT), b.Material.ShortName, b.NeedSelfWeight ? "Yes" : "No",
                Show(b.Length, LENGTH_LARGE_UNIT), Show(b.NeedSelfWeight ? b.Weight : 0, FORCE_UNIT) }, Rows<LineStiffenerTable>().Single());
        }
    }
}
