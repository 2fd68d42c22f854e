/*
 * Tests that set a template's properties through its inspector, place an area, a wall or a load
 * point through the controller, and check that the new object carries those properties. Each test
 * starts from a new project holding a 20 x 10 rectangle.
 */
using System.Linq;
using IXRARIX.Core.Geometry;
using IXRARIX.VisualPlate.Data;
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
            FixedSupports();
            mController.SetUI(mUI);
            mController.NewProject();
            // Centred at (10,5), the 20 x 10 rectangle spans 0 to 20 in X and 0 to 10 in Y.
            Assert.True(mController.AddRectangleBoundary(new Point3D(10, 5), 20, 10));
        }

        /// <summary>
        /// This is shorthand for the controller's current project, which NewProject set in the
        /// constructor.
        /// </summary>
        private Project Project => mController.Project;

        [Fact]
        public void AnAreaIsDrawnThroughItsCornersWithTheTemplatesThickness()
        {
            Assert.DoesNotContain(new TemplateAreaInspector(mController.AreaTemplate).Items(), r => r.Category == "Boundary Size & Shape" || r.Category == "Information" || r.ID == "MeshMaterial");
            Set(new TemplateAreaInspector(mController.AreaTemplate), "MeshThickness", 14.0);
            // Three corners are enough for an area, and this triangle takes the thickness of 14
            // set on the template just before.
            Assert.True(mController.AddArea(new[] { P(30, 0), P(40, 0), P(40, 10) }));
            Area area = Project.Areas.Last();
            Assert.Equal("(30,0) (40,0) (40,10)", Corners(area.OutsideBoundary));
            Assert.Equal((14.0, Area.AreaType.Polygon), (area.Mesh.Thickness, area.Type));
        }

        [Fact]
        public void AWallIsDrawnFromItsTwoPointsWithTheTemplatesSupport()
        {
            var inspector = new TemplateLineSupportInspector(mController.LineSupportTemplate);
            Assert.DoesNotContain(inspector.Items(), r => r.Category == "Start" || r.Category == "End");
            // The support type and name are set on the template before either wall is drawn, so
            // both walls take them.
            Set(inspector, "SupportType", LineSupportType.Pinned);
            Set(inspector, "Name", "Wall-A");
            Assert.True(mController.AddLineSupport(P(0, 0), P(0, 10)));
            Assert.True(mController.AddLineSupport(P(20, 0), P(20, 10)));
            Member wall = Project.LineSupports[0];
            Assert.Equal((MemberSource.LineSupport, LineSupportType.Pinned, 10.0), (wall.Source, wall.LineSupportType, wall.Node2.Y));
            // Named from the template's name; a template left as it is names as before.
            Assert.True(mController.AddLineStiffener(P(0, 5), P(10, 5)));
            // The walls are numbered after the template name, as Wall-A1 and Wall-A2, while the
            // unchanged beam template keeps its Vis-Beam numbering.
            Assert.Equal("Wall-A1 Wall-A2 Vis-Beam1", string.Join(" ", Project.LineSupports.Concat(Project.LineStiffeners).Select(m => m.Name)));
        }

        [Fact]
        public void ALoadPointIsPlacedAtItsPointWithTheTemplatesRefinement()
        {
            // Parsing -1 as the maximum element area fails with this error, and 2.0 is then set
            // through the same inspector.
            new TemplateLoadPointInspector(mController.LoadPointTemplate).Items().Single(r => r.ID == "MaximumElementArea").Parse("-1", out string error);
            Assert.Equal("The value cannot be negative.", error);
            Set(new TemplateLoadPointInspector(mController.LoadPointTemplate), "MaximumElementArea", 2.0);
            Assert.True(mController.AddLoadPoint(P(15, 5)));
            LoadPoint point = Project.LoadPoints.Single();
            // The point takes its position from the given point and its 2.0 refinement from the
            // template.
            Assert.Equal((15.0, 5.0, 2.0), (point.X, point.Y, point.Refinement.MaximumElementArea));
        }
    }
}
