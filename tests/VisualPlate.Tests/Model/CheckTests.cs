/*
 * Tests that build small models and read back the model's checks. Problems reports what stops an
 * analysis, and Warnings reports overlaps and thick plates. The boundary is checked for its
 * regions, its area and the plate thickness at points under each overlap-thickness rule.
 */
using System.Linq;
using IXRARIX.Core.Mesher;
using IXRARIX.VisualPlate.Data.Structure;
using IXRARIX.VisualPlate.Inspectors.Model;
using Xunit;
using static VisualPlate.Tests.Model.ModelFixture;

namespace VisualPlate.Tests.Model
{
    /// <summary>
    /// What the model reports before an analysis (Problems, Warnings, the stability rules) and its
    /// boundary: mesh regions and the thickness where areas overlap.
    /// </summary>
    [Collection("Model")]
    public class CheckTests
    {
        [Fact]
        public void ProblemsNameWhatKeepsTheModelFromStanding()
        {
            var model = Slab();
            // A slab with no supports yields exactly this one problem.
            Assert.Equal(new[] { "No Supports" }, model.Problems());

            // A fixed column holds the plate on its own.
            Assert.True(ControllerOf(model).AddLoadPoint(P(30, 5)));
            // Once a column is added, the only problem left is the load point at (30,5), which the
            // message names LP1.
            Assert.True(ControllerOf(model).AddPointSupport(P(2, 2)));
            Assert.Equal(new[] { "Load point LP1 does not lie on the plate model." }, model.Problems());

            // A wall carries on its own.
            var walled = Slab();
            Assert.True(ControllerOf(walled).AddLineSupport(P(0, 0), P(0, 10)));
            Assert.Empty(walled.Problems());

            // A beam may cross another one, but not run along a wall.
            Assert.True(ControllerOf(walled).AddLineStiffener(P(5, 0), P(5, 10)));
            Assert.True(ControllerOf(walled).AddLineStiffener(P(0, 5), P(10, 5)));
            Assert.Empty(walled.Problems());
            // This beam runs along the wall on x = 0 from y = 2 to 8, which lies within the wall's
            // span of 0 to 10, so the model reports a problem.
            Assert.True(ControllerOf(walled).AddLineStiffener(P(0, 2), P(0, 8)));
            Assert.Contains(walled.Problems(), p => p.StartsWith("Line support") && p.Contains("crosses beam"));
        }

        [Fact]
        public void WarnsOfOverlapsAndOfAPlateThickerThanWide()
        {
            var model = NewModel();
            Assert.True(ControllerOf(model).AddArea(Square(0, 0, 20)));
            // A single area has nothing to overlap, so there is no warning.
            Assert.Empty(model.Warnings(ModelBoundary.OverlapThickness.UseSum));
            Assert.True(ControllerOf(model).AddArea(Square(10, 10, 20)));
            // The second square overlaps the first, and under UseLargest the warning names that
            // rule.
            Assert.Contains(model.Warnings(ModelBoundary.OverlapThickness.UseLargest), w => w.Contains("the largest of all overlapping"));

            var thick = NewModel();
            // A thickness of 30 on a square only 10 wide triggers the thick-plate warning.
            Set(new TemplateAreaInspector(ControllerOf(thick).AreaTemplate), "MeshThickness", 30.0);
            Assert.True(ControllerOf(thick).AddArea(Square(0, 0, 10)));
            Assert.Contains("The plate is very thick. Analysis results may not be accurate.", thick.Warnings(ModelBoundary.OverlapThickness.UseSum));
        }

        [Fact]
        public void TheBoundaryKeepsARegionPerThicknessAndAppliesTheOverlapRule()
        {
            var model = NewModel();
            var criteria = ControllerOf(model).Project.Criteria;
            Assert.True(ControllerOf(model).AddArea(Square(0, 0, 10)));
            // The second area gets thickness 20 while the first keeps the default 12, so the
            // boundary holds two regions.
            Set(new TemplateAreaInspector(ControllerOf(model).AreaTemplate), "MeshThickness", 20.0);
            Assert.True(ControllerOf(model).AddArea(Square(5, 0, 10)));
            Assert.Equal(2, model.Boundary.MeshAreas.Count());
            // The squares share a 5 x 10 strip, so the union is 100 + 100 - 50 = 150, and it spans
            // 0 to 15 for an outside width of 15.
            Assert.Equal(150.0, model.Boundary.NetArea, 6);
            Assert.Equal(15.0, model.Boundary.OutsideWidth, 6);
            Assert.Equal((12.0, 20.0), (model.Boundary.MinimumThickness, model.Boundary.MaximumThickness));
            Assert.Equal(ETAreaHit.AREA_HIT, model.Boundary.HitTest(P(7, 5)));
            Assert.Equal(2, model.Boundary.OverlapPairs(model.Areas).Count());

            // The point (7,5) lies in both areas, and the rule in force at first adds the two
            // thicknesses: 12 + 20 = 32.
            Assert.Equal(32.0, model.PlateThicknessAt(P(7, 5)));
            // These criteria belong to the project, so changing the rule changes what the model
            // reports with no other call.
            criteria.OverlapThicknessType = ModelBoundary.OverlapThickness.UseLargest;
            Assert.Equal(20.0, model.PlateThicknessAt(P(7, 5)));
            criteria.OverlapThicknessType = ModelBoundary.OverlapThickness.UseSmallest;
            Assert.Equal(12.0, model.PlateThicknessAt(P(7, 5)));
            // The point (12,5) lies only in the 20-thick area, while (20,5) lies in neither area
            // and gives 0.
            Assert.Equal(20.0, model.PlateThicknessAt(P(12, 5)));
            Assert.Equal(0.0, model.PlateThicknessAt(P(20, 5)));

            // The point (15,10) is a corner of the second square: the one-argument call finds a
            // boundary there, but passing false does not.
            Assert.True(model.HasABoundaryAt(P(15, 10)));
            Assert.False(model.HasABoundaryAt(P(15, 10), false));
            Assert.Equal(ETVertexLocation.Corner, model.PerimeterLocationStatus(P(15, 10), new[] { P(14, 9), P(16, 9), P(16, 11), P(14, 11) }.ToList()));

            // Two areas apart make no single outline.
            Assert.True(ControllerOf(model).AddArea(Square(40, 0, 10)));
            Assert.Contains(model.Problems(), p => p.StartsWith("Can not define an outside boundary"));
        }
    }
}
