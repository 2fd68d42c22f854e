using System.Collections.Generic;
using System.Linq;
using IXRARIX.Core.Geometry;
using IXRARIX.Data.Load;
using IXRARIX.VisualPlate.Data;
using IXRARIX.VisualPlate.Data.Loads;
using IXRARIX.VisualPlate.Data.Structure;
using IXRARIX.VisualPlate.Inspectors.Model;
using IXRARIX.VisualPlate.Management;
using Xunit;
using static VisualPlate.Tests.Model.ModelFixture;
using RecordingUI = VisualPlate.Tests.Shell.ShellTests.RecordingUI;

namespace VisualPlate.Tests.Model
{
    /// <summary>
    /// The objects that the model view's draw modes place through the controller, each with the
    /// properties of its template as the Modify tab's template inspector sets them (beams and
    /// columns: BeamInspectorTests, PointAndLoadInspectorTests).
    /// </summary>
    [Collection("Model")]
    public class DrawTests
    {
        private readonly RecordingUI mUI = new RecordingUI();
        private readonly Controller mController = new Controller();

        /// <summary>
        /// A new project with the 20 x 10 slab drawn from the start screen.
        /// </summary>
        public DrawTests()
        {
            NewModel();
            mController.SetUI(mUI);
            mController.NewProject();
            Assert.True(mController.AddRectangleBoundary(new Point3D(10, 5), 20, 10));
        }

        private Project Project => mController.Project;

        [Fact]
        public void AnAreaIsDrawnThroughItsCornersWithTheTemplatesThickness()
        {
            SetTemplate(new TemplateAreaInspector(mController.AreaTemplate), "MeshThickness", 14.0);
            Assert.True(mController.AddArea(new[] { P(30, 0), P(40, 0), P(40, 10) }));
            Area area = Project.Areas.Last();
            Assert.Equal("(30,0) (40,0) (40,10)", Corners(area.OutsideBoundary));
            Assert.Equal((14.0, Area.AreaType.Polygon), (area.Mesh.Thickness, area.Type));
        }

        [Fact]
        public void AWallIsDrawnFromItsTwoPointsWithTheTemplatesSupport()
        {
            var inspector = new TemplateLineSupportInspector(mController.LineSupportTemplate);
            SetTemplate(inspector, "SupportType", LineSupportType.Pinned);
            SetTemplate(inspector, "Name", "Wall-A");
            Assert.True(mController.AddLineSupport(P(0, 0), P(0, 10)));
            Assert.True(mController.AddLineSupport(P(20, 0), P(20, 10)));
            Member wall = Project.LineSupports[0];
            Assert.Equal((MemberSource.LineSupport, LineSupportType.Pinned, 10.0), (wall.Source, wall.LineSupportType, wall.Node2.Y));
            // Named from the template's name; a template left as it is names as before.
            Assert.True(mController.AddLineStiffener(P(0, 5), P(10, 5)));
            Assert.Equal("Wall-A1 Wall-A2 Vis-Beam1", string.Join(" ", Project.LineSupports.Concat(Project.LineStiffeners).Select(m => m.Name)));
        }

        [Fact]
        public void ALoadPointIsPlacedAtItsPointWithTheTemplatesRefinement()
        {
            SetTemplate(new TemplateLoadPointInspector(mController.LoadPointTemplate), "MaximumElementArea", 2.0);
            Assert.True(mController.AddLoadPoint(P(15, 5)));
            LoadPoint point = Project.LoadPoints.Single();
            Assert.Equal((15.0, 5.0, 2.0), (point.X, point.Y, point.Refinement.MaximumElementArea));
        }

        [Fact]
        public void ARefusedBeamLeavesTheModelAsItWas()
        {
            Assert.True(mController.AddLineStiffener(P(0, 5), P(10, 5)));
            Assert.True(mController.AddLineSupport(P(0, 0), P(0, 10)));
            Assert.True(mController.AddPointSupport(P(20, 5)));
            Assert.True(mController.AddServiceCase("Dead", LoadSource.Dead_Loads));
            Assert.True(mController.AddFactoredCombination(new FactoredCombination("1.4D", CombinationType.Strength, new[] { new KeyValuePair<ServiceCase, double>(Project.ServiceCases[0], 1.4) })));
            mController.RunAnalysis().Wait();
            int plates = Project.Model.AllPlates.Count();
            mController.ChangeSelection(Project.LineStiffeners[0]);
            byte[] before = Project.ToBytes();
            mUI.Changes.Clear();

            // Its new end node at (14, 5) goes with it; the results, meshes and selection stay.
            Assert.False(mController.AddLineStiffener(P(14, 5), P(2, 5)));
            Assert.Equal("Line stiffeners cannot overlap.", mUI.Errors.Single());
            Assert.Equal(before, Project.ToBytes());
            Assert.Equal(4, Project.Model.Nodes.Count());
            Assert.DoesNotContain(mUI.Changes, c => c.Type == ChangeType.Data || c.DeleteAnalysisResults);
            Assert.Same(Project.LineStiffeners[0], Project.Results.Single().LineStiffenerResults.Single().ModelObject);
            Assert.Equal(plates, Project.Model.AllPlates.Count());
            Assert.True(Project.LineStiffeners[0].IsSelected);
        }
    }
}
